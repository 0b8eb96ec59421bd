// Small helpers of the selection filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using alleBex.Core.Revit.SelectionFilter;
using alleBex.Core.Revit.UI;

namespace alleBex
{
    internal static class FileRelocator
    {
        internal static void Move(string source, string target)
        {
            // CreateDirectory makes every missing folder on the target's path and does nothing
            // when they already exist, so the move can go into a new folder.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Move(source, target);
        }
    }

    internal static class CollectionHelper
    {
        /// <summary>
        /// ToList runs action on every item at once, even if the returned sequence is never
        /// enumerated.
        /// </summary>
        internal static IEnumerable<T> ForEach<T>(IEnumerable<T> source, Action<T> action) => source.Select(item => { action(item); return item; }).ToList();
        /// <summary>
        /// Yields the items lazily in pre-order: a root A with children B (which has child C) and D
        /// gives A, B, C, D.
        /// </summary>
        internal static IEnumerable<T> Flatten<T>(T root, Func<T, IEnumerable<T>> children) => new[] { root }.Concat(children(root).SelectMany(child => Flatten(child, children)));
        internal static bool IsNullOrEmpty(IEnumerable source) => source == null || !source.Cast<object>().Any();
        /// <summary>
        /// Items and exclusions are compared as strings, using comparison cast to StringComparison,
        /// so with 5 (OrdinalIgnoreCase) the item "ABC" is dropped when "abc" is excluded.
        /// </summary>
        internal static IEnumerable<T> Filter<T>(IEnumerable<T> source, T[] excluded, int comparison) => source.Where(item => !excluded.Any(x => string.Equals(Convert.ToString(item), Convert.ToString(x), (StringComparison)comparison)));
    }

    internal static class PredicateCombiner
    {
        /// <summary>
        /// A null predicate counts as passing, and second runs only when first passes.
        /// </summary>
        internal static Predicate<T> Combine<T>(Predicate<T> first, Predicate<T> second) => item => (first == null || first(item)) && (second == null || second(item));
    }

    internal static class ImageFactory
    {
        internal static Image CreateImage(Stream stream) => stream == null ? null : Image.FromStream(stream);
    }
}
