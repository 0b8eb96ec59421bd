using System;

namespace alleBex.Core.Revit.Settings
{
    /// <summary>A project parameter as the add-in's settings keep it: its name, and whether the grids show it.</summary>
    [Serializable]
    public class ProjectParameterData
    {
        public string Name { get; set; }

        /// <summary>Whether the grids show the parameter as a column.</summary>
        public bool Visible { get; set; }
    }
}
