using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace alleBex
{
    /// <summary>
    /// The marker families: finds or loads a marker family's type, lists the placed markers with their point
    /// numbers, gives the next free number, and writes a marker's number, layer and description.
    /// </summary>
    internal partial class FamilyLoader
    {
        /// <summary>The parameter of a marker that holds its point number (as the survey points read it).</summary>
        private const string NumberParameter = "GARSAVO_Item_ID";

        /// <summary>The parameter of a marker that holds its layer.</summary>
        private const string LayerParameter = "Params_ItemClass";

        /// <summary>The parameter of a marker that holds its description.</summary>
        private const string DescriptionParameter = "GARSAVO_Sub_Item_ID";

        /// <summary>The extension of the family files.</summary>
        private const string FamilyFileExtension = ".rfa";

        /// <summary>The folder that a marker family is loaded from when the document has none: the content library's.</summary>
        internal static string FamilyName => ContentLibrary.Folder;

        /// <summary>The name of the folder that the marker families are loaded from.</summary>
        internal static string FamilyFileName => new DirectoryInfo(FamilyName).Name;

        /// <summary>
        /// The first type of the family <paramref name="familyName"/>: the document's, or else loaded from its file in
        /// <see cref="FamilyName"/>; null when neither has it.
        /// </summary>
        internal static FamilySymbol LoadFamilySymbol(Document document, string familyName) =>
            ElementQueries.FindFamily(document, familyName, Path.Combine(FamilyName, familyName + FamilyFileExtension), new FamilyLoadOptions())?
                .GetFamilySymbolIds().Select(document.GetElement).OfType<FamilySymbol>().FirstOrDefault();

        /// <summary>
        /// The family instances of <paramref name="document"/>, with their point numbers; with <paramref name="markersOnly"/>,
        /// only the markers: the instances that have a point number parameter.
        /// </summary>
        internal static void GetFamilyInstances(Document document, out FamilyInstance[] instances, out string[] names, bool markersOnly)
        {
            instances = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(instance => !markersOnly || instance.LookupParameter(NumberParameter) != null).ToArray();
            names = instances.Select(instance => instance.LookupParameter(NumberParameter)?.AsString() ?? "").ToArray();
        }

        /// <summary>
        /// A name that <paramref name="usedNames"/> does not hold: <paramref name="name"/>, or with <paramref name="next"/>
        /// the name after it, counted on until it is free; and whether it had to be counted on because a name was taken.
        /// </summary>
        internal static Tuple<string, bool> ResolveUniqueName(string name, List<string> usedNames, bool next)
        {
            string candidate = next ? NextName(name) : name ?? "";
            bool adjusted = false;
            while (usedNames.Contains(candidate))
            {
                candidate = NextName(candidate);
                adjusted = true;
            }
            return Tuple.Create(candidate, adjusted);
        }

        /// <summary>
        /// Gives <paramref name="instance"/>, or when it is null a new instance of <paramref name="symbol"/> placed at
        /// <paramref name="location"/>, the point <paramref name="number"/>, <paramref name="layer"/> and
        /// <paramref name="description"/> (a null value leaves its parameter as it is); needs an open transaction.
        /// </summary>
        internal static FamilyInstance PlaceOrUpdateFamilyInstance(Document document, FamilyInstance instance, FamilySymbol symbol, string number, string layer, XYZ location, string description)
        {
            FamilyInstance marker = instance ?? document.Create.NewFamilyInstance(location, symbol, StructuralType.NonStructural);
            SetText(marker, NumberParameter, number);
            SetText(marker, LayerParameter, layer);
            SetText(marker, DescriptionParameter, description);
            return marker;
        }

        /// <summary>The name after <paramref name="name"/>: its trailing number counted on by one, keeping its digits' width ("P09" gives "P10", "P" gives "P1").</summary>
        private static string NextName(string name)
        {
            Match match = Regex.Match(name ?? "", @"^(.*?)(\d*)$");
            string digits = match.Groups[2].Value;
            if (digits.Length == 0)
            {
                return match.Groups[1].Value + "1";
            }
            char[] counted = digits.ToCharArray();
            int at = counted.Length - 1;
            while (at >= 0 && counted[at] == '9')
            {
                counted[at--] = '0';
            }
            string carried = at < 0 ? "1" + new string(counted) : digits.Substring(0, at) + (char)(counted[at] + 1) + new string(counted, at + 1, counted.Length - at - 1);
            return match.Groups[1].Value + carried;
        }

        private static void SetText(Element element, string parameterName, string value)
        {
            Parameter parameter = element.LookupParameter(parameterName);
            if (value != null && parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(value);
            }
        }
    }
}
