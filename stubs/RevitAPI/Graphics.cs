// Stand-in for the host's API (Autodesk.Revit.DB graphic overrides): colours, fill pattern elements (solid or not,
// as the model file's Solid attribute says), and the graphic overrides that a view gives its elements. The stand-in
// draws nothing: a view keeps each element's overrides (a change of the model, so in a transaction), in the session.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A colour of red, green and blue.</summary>
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    /// <summary>How a view shows an element instead of its category's look; each setting left unset keeps the look.</summary>
    public class OverrideGraphicSettings
    {
        public Color ProjectionLineColor { get; private set; }
        public ElementId SurfaceForegroundPatternId { get; private set; } = ElementId.InvalidElementId;
        public bool IsSurfaceForegroundPatternVisible { get; private set; } = true;
        public Color SurfaceForegroundPatternColor { get; private set; }
        public ElementId CutForegroundPatternId { get; private set; } = ElementId.InvalidElementId;
        public bool IsCutForegroundPatternVisible { get; private set; } = true;
        public Color CutForegroundPatternColor { get; private set; }
        public Color CutLineColor { get; private set; }
        public bool Halftone { get; private set; }
        public int Transparency { get; private set; }

        public OverrideGraphicSettings SetProjectionLineColor(Color color) => Set(() => ProjectionLineColor = color);
        public OverrideGraphicSettings SetSurfaceForegroundPatternId(ElementId id) => Set(() => SurfaceForegroundPatternId = id);
        public OverrideGraphicSettings SetSurfaceForegroundPatternVisible(bool visible) => Set(() => IsSurfaceForegroundPatternVisible = visible);
        public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color) => Set(() => SurfaceForegroundPatternColor = color);
        public OverrideGraphicSettings SetCutForegroundPatternId(ElementId id) => Set(() => CutForegroundPatternId = id);
        public OverrideGraphicSettings SetCutForegroundPatternVisible(bool visible) => Set(() => IsCutForegroundPatternVisible = visible);
        public OverrideGraphicSettings SetCutForegroundPatternColor(Color color) => Set(() => CutForegroundPatternColor = color);
        public OverrideGraphicSettings SetCutLineColor(Color color) => Set(() => CutLineColor = color);
        public OverrideGraphicSettings SetHalftone(bool halftone) => Set(() => Halftone = halftone);

        /// <summary>Sets the surface transparency, 0 (opaque) to 100.</summary>
        public OverrideGraphicSettings SetSurfaceTransparency(int transparency)
        {
            if (transparency < 0 || transparency > 100)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The transparency is 0 to 100.", nameof(transparency));
            }
            return Set(() => Transparency = transparency);
        }

        private OverrideGraphicSettings Set(Action set)
        {
            set();
            return this;
        }
    }

    /// <summary>A fill pattern: solid or not.</summary>
    public class FillPattern
    {
        internal FillPattern(bool isSolidFill) { IsSolidFill = isSolidFill; }

        public bool IsSolidFill { get; }
    }

    /// <summary>A fill pattern of the document (the model file's Class="FillPatternElement", with Solid="true" for the solid fill).</summary>
    public class FillPatternElement : Element
    {
        private bool solid;

        public FillPattern GetFillPattern() => new FillPattern(solid);

        internal override void ReadAttributes(Func<string, string> attribute) => solid = attribute("Solid") == "true";

        internal override void WriteAttributes(Action<string, object> attribute) => attribute("Solid", solid ? "true" : "false");
    }

    public partial class Element
    {
        /// <summary>Whether <paramref name="view"/> can hide the element: a model element, not a view or a type.</summary>
        public bool CanBeHidden(View view) => Category != null && !(this is View) && !IsElementType;
    }

    public partial class View
    {
        private readonly Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        /// <summary>Whether the view can hide and isolate elements for a while: a model view, not a sheet or schedule.</summary>
        public bool CanUseTemporaryVisibilityModes() => !(this is ViewSheet) && !(this is ViewSchedule);

        /// <summary>Gives <paramref name="elementId"/> the look <paramref name="overrideGraphicSettings"/> in the view; needs an open transaction.</summary>
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Document.RequireTransaction();
            bool had = overrides.TryGetValue(elementId, out OverrideGraphicSettings old);
            Document.Changing(() =>
            {
                if (had)
                {
                    overrides[elementId] = old;
                }
                else
                {
                    overrides.Remove(elementId);
                }
            });
            overrides[elementId] = overrideGraphicSettings;
        }
    }
}
