// Stand-in for the host's API (fabrication parts): a part's custom data, dimensions, ancillaries and hanger rods,
// the configuration that types the custom data, and the services with their buttons. The stand-in keeps these in
// the session only (the model file names no fabrication configuration); a change needs an open transaction.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The type of a custom data entry of the fabrication configuration.</summary>
    public enum FabricationCustomDataType
    {
        Text = 0,
        Integer = 1,
        Real = 2
    }

    /// <summary>The kind of a fabrication dimension.</summary>
    public enum FabricationDimensionType
    {
        Global = 0
    }

    /// <summary>The kind of an ancillary.</summary>
    public enum FabricationAncillaryType
    {
        Undefined = 0
    }

    /// <summary>A dimension that a part's pattern declares.</summary>
    public class FabricationDimensionDefinition
    {
        /// <summary>The dimension's id in the part's pattern.</summary>
        public int LinkIndex { get; internal set; }
    }

    /// <summary>An ancillary that a part uses (a support rod, an insulation, a seal).</summary>
    public class FabricationAncillaryUsage
    {
        public string Name { get; internal set; }
        public FabricationAncillaryType Type { get; internal set; }
        public double Length { get; internal set; }
        public double Quantity { get; internal set; }
    }

    /// <summary>The rods of a hanger part.</summary>
    public class FabricationRodInfo
    {
        private readonly FabricationPart part;
        private readonly double[] lengths;
        private bool canRodsBeHosted;

        internal FabricationRodInfo(FabricationPart part, int rodCount)
        {
            this.part = part;
            lengths = new double[rodCount];
        }

        public int RodCount => lengths.Length;

        /// <summary>Whether the rods may attach to the structure above; a change of the model.</summary>
        public bool CanRodsBeHosted
        {
            get => canRodsBeHosted;
            set
            {
                bool old = canRodsBeHosted;
                part.Document?.Changing(() => canRodsBeHosted = old);
                canRodsBeHosted = value;
            }
        }

        /// <summary>Whether the rods hang from the structure. The stand-in has no structure to find, so they never do.</summary>
        public bool IsAttachedToStructure { get; private set; }

        /// <summary>Attaches the rods to the structure above; the stand-in finds none.</summary>
        public void AttachToStructure() => part.Document?.RequireTransaction();

        /// <summary>Sets the length of the rod at <paramref name="rodIndex"/>; false for an index out of range or rods that hang from the structure.</summary>
        public bool SetRodLength(int rodIndex, double length)
        {
            if (rodIndex < 0 || rodIndex >= lengths.Length || canRodsBeHosted)
            {
                return false;
            }
            double old = lengths[rodIndex];
            part.Document?.Changing(() => lengths[rodIndex] = old);
            lengths[rodIndex] = length;
            return true;
        }
    }

    /// <summary>A fabrication part (the model file's Class="FabricationPart").</summary>
    public class FabricationPart : Element
    {
        private readonly Dictionary<int, object> customData = new Dictionary<int, object>();

        internal Dictionary<FabricationDimensionDefinition, double> Dimensions { get; } = new Dictionary<FabricationDimensionDefinition, double>();
        internal List<FabricationAncillaryUsage> Ancillaries { get; } = new List<FabricationAncillaryUsage>();
        internal FabricationRodInfo RodInfo { get; set; }

        /// <summary>The part's diameter (feet).</summary>
        public double Diameter { get; internal set; }

        public bool HasCustomData(int customId) => customData.ContainsKey(customId);

        public void SetPartCustomDataText(int customId, string value) => SetCustomData(customId, value);

        public void SetPartCustomDataInteger(int customId, int value) => SetCustomData(customId, value);

        public void SetPartCustomDataReal(int customId, double value) => SetCustomData(customId, value);

        public IList<FabricationAncillaryUsage> GetPartAncillaryUsage() => Ancillaries.ToList();

        public IList<FabricationDimensionDefinition> GetDimensions() => Dimensions.Keys.ToList();

        public double GetDimensionValue(FabricationDimensionDefinition dimension) => Dimensions[dimension];

        /// <summary>The rods of a hanger; null for a part that is not one.</summary>
        public FabricationRodInfo GetRodInfo() => RodInfo;

        internal void DeclareCustomData(int customId) => customData[customId] = null;

        private void SetCustomData(int customId, object value)
        {
            object old = customData[customId];
            Document?.Changing(() => customData[customId] = old);
            customData[customId] = value;
        }
    }

    /// <summary>The fabrication configuration of a document: the types of its custom data entries.</summary>
    public class FabricationConfiguration
    {
        private static readonly Dictionary<Document, FabricationConfiguration> Configurations = new Dictionary<Document, FabricationConfiguration>();

        internal Dictionary<int, FabricationCustomDataType> CustomDataTypes { get; } = new Dictionary<int, FabricationCustomDataType>();

        public static FabricationConfiguration GetFabricationConfiguration(Document document)
        {
            if (!Configurations.TryGetValue(document, out FabricationConfiguration configuration))
            {
                Configurations[document] = configuration = new FabricationConfiguration();
            }
            return configuration;
        }

        internal List<FabricationService> Services { get; } = new List<FabricationService>();

        public IList<FabricationService> GetAllLoadedServices() => Services.ToList();

        /// <summary>The type of the custom data entry <paramref name="customId"/>.</summary>
        public FabricationCustomDataType GetPartCustomDataType(int customId) => CustomDataTypes[customId];
    }

    /// <summary>A service of the fabrication configuration: a named set of buttons that place parts.</summary>
    public class FabricationService
    {
        public int ServiceId { get; internal set; }
        public string Name { get; internal set; }
    }

    /// <summary>A button of a service, which places a part.</summary>
    public class FabricationServiceButton
    {
        /// <summary>Whether the button is shown and may be used.</summary>
        public bool IsEnabled { get; internal set; }
    }
}

namespace Autodesk.Revit.DB.Fabrication
{
    /// <summary>How two fabrication parts compare.</summary>
    public enum FabricationPartCompareType
    {
        NoMatch = 0,
        SameCategorySameSize = 1,
        SameCategoryDifferentSize = 2,
        SameCategorySizeShift = 3,
        SameStockNumberSameSize = 4,
        SameStockNumberDifferentSize = 5,
        SameStockNumberSizeShift = 6
    }
}
