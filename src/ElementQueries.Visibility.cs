/*
 * Extension methods on Revit views and documents that isolate elements temporarily, recolour or
 * reset element graphics, check whether a 3D view can be isolated, and create section views.
 * HideElementsTemporarily clears any active hide/isolate mode and then isolates a gathered id
 * list, with each step in its own RunInTransaction call. ColorElements builds one solid-fill
 * OverrideGraphicSettings, and ResetElementOverrides passes an empty one; both go through
 * ApplyElementOverrides, which sets it element by element. HideElements and ApplyElementOverrides
 * open no transaction themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        public static void HideElementsTemporarily
        (
            this View view,
            IEnumerable<ElementId> elementIdsForPrinting = null,
            bool hideIsolate = true,
            bool applyOverrides = true
        )
        {
            if (view == null) { return; }

            var document = view.Document;

            // An active hide/isolate is switched off first, so the new isolation starts from the
            // full view rather than narrowing the old one.
            if (view.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate))
            {
                RunInTransaction
                (
                    document,
                    ResourceStrings.GetString(199305),
                    () => view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate)
                );
            }

            var idsToPrint = new List<ElementId>();

            // A non-null explicit list wins outright, and both flags are then ignored.
            if (elementIdsForPrinting != null)
            {
                idsToPrint = elementIdsForPrinting.ToList();
            }
            else
            {
                if (hideIsolate)
                {
                    // This collector has no view id, so it scans the whole document for non-type
                    // elements that this view can hide, not only the elements it shows.
                    idsToPrint.AddRange
                    (
                        new FilteredElementCollector(document)
                            .WhereElementIsNotElementType()
                            .Where(e => e.CanBeHidden(view))
                            .Select(e => e.Id)
                    );
                }

                if (applyOverrides)
                {
                    // Passing view.Id limits this collector to elements visible in the view. With
                    // both flags set, an id can be added twice.
                    idsToPrint.AddRange
                    (
                        new FilteredElementCollector(document, view.Id)
                            .WhereElementIsNotElementType()
                            .ToElementIds()
                    );
                }
            }

            // For example, a null list with both flags false leaves the list empty, and the method
            // returns without opening a transaction.
            if (!idsToPrint.Any()) { return; }

            RunInTransaction
            (
                document,
                ResourceStrings.GetString(199350),
                () => view.IsolateElementsTemporary(idsToPrint)
            );
        }

        /// <summary>
        /// Any view that is not a View3D passes at once with a null reason. A 3D view fails if
        /// temporary visibility modes are unavailable or its section box is off. The first failing
        /// check sets the reason, and the result is true exactly when no reason was set.
        /// </summary>
        public static bool TryValidateTemporaryHide(this View view, out string isolatorErrorReason)
        {
            isolatorErrorReason = null;

            var view3D = view as View3D;

            if (view3D == null) { return true; }

            if (!view.CanUseTemporaryVisibilityModes())
            {
                isolatorErrorReason = ResourceStrings.GetString(199393);
            }
            else if (!view3D.IsSectionBoxActive)
            {
                isolatorErrorReason = ResourceStrings.GetString(199464);
            }
            else
            {
                // Only when both checks pass is the document regenerated, inside its own
                // transaction.
                RunInTransaction
                (
                    view.Document,
                    ResourceStrings.GetString(199674),
                    () => view3D.Document.Regenerate()
                );
            }

            return string.IsNullOrEmpty(isolatorErrorReason);
        }

        public static void ColorElements
        (
            this View view,
            IEnumerable<Element> elements,
            System.Drawing.Color color,
            Action<Element> tooltipAddAction = null,
            int colorComponentMinimum = 100,
            bool colorLines = false
        )
        {
            var revitColor = ToRevitColor(color);

            // First throws if the document holds no solid-fill pattern, so coloring needs one to
            // exist.
            var solidFilled = new FilteredElementCollector(view.Document)
                .OfClass(typeof(FillPatternElement))
                .Cast<FillPatternElement>()
                .First(fillPattern => fillPattern.GetFillPattern().IsSolidFill);

            var ogsElementIsolateCategory = new OverrideGraphicSettings();
            ogsElementIsolateCategory.SetProjectionLineColor(revitColor);
            ogsElementIsolateCategory.SetSurfaceForegroundPatternId(solidFilled.Id);
            ogsElementIsolateCategory.SetSurfaceForegroundPatternVisible(true);
            ogsElementIsolateCategory.SetSurfaceForegroundPatternColor(revitColor);
            ogsElementIsolateCategory.SetCutForegroundPatternId(solidFilled.Id);
            ogsElementIsolateCategory.SetCutForegroundPatternVisible(true);
            ogsElementIsolateCategory.SetCutForegroundPatternColor(revitColor);
            ogsElementIsolateCategory.SetCutLineColor(revitColor);

            // At the default of 100 nothing changes. A value such as 40 turns halftone off and
            // sets the surface transparency to 40.
            if (colorComponentMinimum < 100)
            {
                ogsElementIsolateCategory.SetHalftone(false);
                ogsElementIsolateCategory.SetSurfaceTransparency(colorComponentMinimum);
            }

            // colorLines is passed as the isIsolateForUVLinkedElements flag, so it decides whether
            // family sub-components are coloured too.
            view.ApplyElementOverrides
            (
                elements,
                ogsElementIsolateCategory,
                tooltipAddAction,
                colorLines
            );
        }

        public static void ResetElementOverrides
        (
            this View view,
            IEnumerable<Element> elements,
            Action<Element> tooltipAddAction = null,
            bool colorLines = false
        )
        {
            // A fresh OverrideGraphicSettings has no overrides set, so applying it resets each
            // element's graphics in this view.
            view.ApplyElementOverrides(elements, new OverrideGraphicSettings(), tooltipAddAction, colorLines);
        }

        public static void ApplyElementOverrides
        (
            this View view,
            IEnumerable<Element> elements,
            OverrideGraphicSettings overrideGraphicSettings,
            Action<Element> tooltipAddAction = null,
            bool isIsolateForUVLinkedElements = false
        )
        {
            // Overrides are set one element at a time, and the tooltip callback runs for each
            // element after its own overrides are set.
            foreach (var element in elements)
            {
                view.SetElementOverrides(element.Id, overrideGraphicSettings);

                if (isIsolateForUVLinkedElements)
                {
                    var familyInstance = element as FamilyInstance;

                    if (familyInstance != null)
                    {
                        // With the flag set, sub-components of family instances get the same
                        // settings. Other element kinds are only overridden themselves.
                        GetSubComponents(familyInstance, true, true)
                            .ForEach
                            (
                                subComponent => view.SetElementOverrides(subComponent.Id, overrideGraphicSettings)
                            );
                    }
                }

                if (tooltipAddAction != null) { tooltipAddAction(element); }
            }
        }

        /// <summary>
        /// Despite its name, this isolates the given elements, hiding everything else in the view.
        /// Unlike HideElementsTemporarily, it opens no transaction of its own.
        /// </summary>
        public static void HideElements
        (
            this View view,
            IEnumerable<Element> elements
        )
        {
            var idsToTemporarilyVisible = GetIds(elements).ToList();

            // An empty input returns early without touching the view.
            if (!idsToTemporarilyVisible.Any()) { return; }

            view.IsolateElementsTemporary(idsToTemporarilyVisible);
        }

        public static bool TryGetSectionViews
        (
            this Document document,
            out ViewSection firstSection,
            out ViewSection secondSection,
            out ViewSection thirdSection,
            bool includeThirdSection
        )
        {
            // The first section ViewFamilyType found is used. If there is none, all three outputs
            // are null and the method returns false.
            var viewFamilyType = new FilteredElementCollector(document)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .FirstOrDefault(familyType => familyType.ViewFamily == ViewFamily.Section);

            if (viewFamilyType != null)
            {
                firstSection = CreateSection(document, viewFamilyType, XYZ.BasisX, XYZ.BasisZ, XYZ.BasisY.Negate());
                secondSection = CreateSection(document, viewFamilyType, XYZ.BasisY, XYZ.BasisZ, XYZ.BasisX);
                // The third section is only created when asked for; otherwise it stays null and is
                // not checked.
                thirdSection = includeThirdSection
                    ? CreateSection(document, viewFamilyType, XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY)
                    : null;
            }
            else
            {
                firstSection = null;
                secondSection = null;
                thirdSection = null;
            }

            // Success needs both the first and second sections, plus the third when
            // includeThirdSection is true.
            if (firstSection != null && secondSection != null)
            {
                if (includeThirdSection)
                {
                    return thirdSection != null;
                }

                return true;
            }

            return false;
        }

        public static IReadOnlyDictionary<ScheduleFilterType, string> ScheduleFilterTypeNames
        {
            // Callers get the labels through the read-only dictionary interface.
            get { return ScheduleFilterLabels; }
        }
    }
}
