namespace Talnelia.Autodesk.Revit.PublicDefinitions
{
    /// <summary>Where a parameter is looked for: on the element itself, on its type, built in or added.</summary>
    [System.Flags]
    internal enum ParameterScope
    {
        Instance = 1,
        Type = 2,
        BuiltIn = 4,
        Custom = 8,
        InstanceOrType = Instance | Type,
        OnlyInstanceParameters = Instance
    }
}
