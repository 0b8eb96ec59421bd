// The obfuscator's helpers of the commands' area: each stands for one call, constructor or property access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace alleBex
{
    internal static class StaticInstanceHolder89
    {
        internal static Assembly Invoke() => Assembly.GetExecutingAssembly();
        internal static Assembly Get() => Assembly.GetExecutingAssembly();
        internal static Assembly GetInstance() => Assembly.GetExecutingAssembly();
        internal static Assembly Call() => Assembly.GetExecutingAssembly();
        internal static Assembly Create() => Assembly.GetExecutingAssembly();
        internal static Assembly GetAssembly() => Assembly.GetExecutingAssembly();
    }

    internal static class ViewSheetCaster
    {
        internal static bool IsEmpty(IEnumerable source) => !source.Cast<object>().Any();
        internal static bool IsEmpty<T>(IEnumerable<T> source) => !source.Any();
        internal static bool IsAnyOf<T>(T value, T[] values) => values.Contains(value);
        internal static bool IsOneOf<T>(T value, T[] values) => values.Contains(value);
        internal static T[] Yield<T>(T item) => new[] { item };
        internal static void AddRange<T>(List<T> list, IEnumerable<T> items) => list.AddRange(items);
        internal static IEnumerable<T> Prepend<T>(IEnumerable<T> items, T item) => new[] { item }.Concat(items);
        internal static T PickBy<T, TKey>(IEnumerable<T> items, Func<T, TKey> keySelector) => items.OrderBy(keySelector).First();
        internal static bool IsNullOrEmpty(IEnumerable source) => source == null || !source.Cast<object>().Any();
        internal static HashSet<T> ToHashSet<T>(IEnumerable<T> source) => new HashSet<T>(source);
        internal static bool Any<T>(IEnumerable<T> source) => source.Any();
        internal static IEnumerable<T> AsSequence<T>(T item) => new[] { item };
        internal static IEnumerable<T> Filter<T>(IEnumerable<object> items) => items.OfType<T>();
        internal static IEnumerable<T> WhereNotNull<T>(IEnumerable<T> items) where T : class => items.Where(item => item != null);
        internal static IEnumerable<T> Append<T>(IEnumerable<T> items, T item) => items.Concat(new[] { item });
        internal static ICollection<T> ToCollection<T>(IEnumerable<T> items) => items.ToList();
        internal static IEnumerable<string> ExcludeEmpty(IEnumerable<string> items) => items.Where(item => !string.IsNullOrEmpty(item));
        internal static IEnumerable<T> Cast<T>(IEnumerable items) => items.Cast<T>();
    }

    internal static class MenuWriter
    {
        internal static string Invoke() => typeof(FlagAvailability).FullName;
    }

    internal static class SingletonHolder075
    {
        internal static double Apply(Document document) => DocumentUserSettings.Of(document).Angle;
    }

    internal static class SingletonHolder0911
    {
        internal static void Apply(Document document, double angle) => DocumentUserSettings.Of(document).Angle = angle;
    }

    internal static class Sentinel016
    {
        internal static object Invoke(ref double value) => value.ToString();
    }

    internal static class InputBoxArgsFactory
    {
        internal static XtraInputBoxArgs Invoke(IWin32Window owner, string prompt, string caption, object defaultResponse) => new XtraInputBoxArgs(owner, prompt, caption, defaultResponse);
    }

    internal static class StaticHolder1042
    {
        internal static ComboBoxEdit Invoke() => new ComboBoxEdit();
    }

    internal static class ComboEditAccessor
    {
        internal static RepositoryItemComboBox Apply(ComboBoxEdit edit) => edit.Properties;
        internal static RepositoryItemComboBox Invoke(ComboBoxEdit edit) => edit.Properties;
    }

    internal static class Holder05
    {
        internal static ComboBoxItemCollection Apply(RepositoryItemComboBox properties) => properties.Items;
        internal static ComboBoxItemCollection Invoke(RepositoryItemComboBox properties) => properties.Items;
    }

    internal static class InternalSelfHolder87
    {
        internal static object[] Invoke() => AngleSelectionCommand.AvailableAngleSelections;
    }

    internal static class Sentinel097
    {
        internal static void Apply(ComboBoxItemCollection items, object[] values) => items.AddRange(values);
        internal static void Invoke(ComboBoxItemCollection items, object[] values) => items.AddRange(values);
    }

    internal static class MaskPropertiesAccessor
    {
        internal static MaskProperties Apply(RepositoryItemComboBox properties) => properties.Mask;
    }

    internal static class StaticHolder1102
    {
        internal static void Apply(MaskProperties mask, MaskType maskType) => mask.MaskType = maskType;
    }

    internal static class InputBoxShower
    {
        internal static void Apply(XtraInputBoxArgs args, BaseEdit editor) => args.Editor = editor;
    }

    internal static class MessageShowingHook
    {
        internal static void Apply(XtraInputBoxArgs args, EventHandler<XtraMessageShowingArgs> handler) => args.Showing += handler;
    }

    internal static class InputBoxResult
    {
        internal static object Invoke(XtraInputBoxArgs args) => XtraInputBox.Show(args);
    }

    internal static class StringValueReader
    {
        internal static string Apply(object value) => value.ToString();
        internal static string Invoke(object value) => value.ToString();
    }

    internal static class InstanceHolder0305
    {
        internal static double Invoke(string text) => double.Parse(text);
    }

    internal static class InstanceHolder0293
    {
        internal static Form Apply(XtraMessageShowingArgs e) => e.Form;
        internal static Form Invoke(XtraMessageShowingArgs e) => e.Form;
    }

    internal static class ComboSelectionReader
    {
        internal static bool IsMissing(string path) => !System.IO.File.Exists(path);
        internal static string Combine(string first, string second) => string.Concat(first, second);
        internal static bool IsBlank(string text) => string.IsNullOrWhiteSpace(text);
        internal static bool IsNullOrEmpty(string text) => string.IsNullOrEmpty(text);
        internal static bool IsEmpty(string text) => string.IsNullOrEmpty(text);
        internal static string Normalize(string text) => text?.Trim();
        internal static bool IsReserved(string name) => name == alleBex.Core.Revit.HangerPlacement.HangerFamiliesConfigurationProfileBase.ReservedName;
        internal static bool IsSelected(string text) => !string.IsNullOrEmpty(text);
        internal static bool Check<T>(IEnumerable<T> items) => items.Any();
        internal static string IncrementNumber(string number) => (long.Parse(number) + 1).ToString(new string('0', number.Length));
        internal static bool AreEqual(string first, string second) => string.Equals(first, second);
        internal static string Replace(string text, string pattern, string replacement) =>
            string.IsNullOrEmpty(pattern) ? text : System.Text.RegularExpressions.Regex.Replace(text, System.Text.RegularExpressions.Regex.Escape(pattern), (replacement ?? "").Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        internal static bool Matches(string first, string second) => string.Equals(first, second);
        internal static bool ContainsIgnoringCase(string text, string part) => text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
