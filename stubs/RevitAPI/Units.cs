// Stand-in for the host's API (Autodesk.Revit.DB units): the ids of units (ForgeTypeId), which name a unit by
// the host's own type id string, and the units that the add-in names (UnitTypeId). No conversion is done here.
namespace Autodesk.Revit.DB
{
    /// <summary>The id of a unit, a spec or a symbol, by its type id string; two ids are equal when their strings are.</summary>
    public class ForgeTypeId
    {
        /// <summary>An empty id.</summary>
        public ForgeTypeId() : this("") { }

        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }

        /// <summary>The type id string, e.g. "autodesk.unit.unit:inches-1.0.1".</summary>
        public string TypeId { get; }

        public override bool Equals(object obj) => obj is ForgeTypeId other && other.TypeId == TypeId;
        public override int GetHashCode() => TypeId.GetHashCode();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
        public override string ToString() => TypeId;
    }

    /// <summary>The ids of units.</summary>
    public static class UnitTypeId
    {
        /// <summary>Inches.</summary>
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
    }
}
