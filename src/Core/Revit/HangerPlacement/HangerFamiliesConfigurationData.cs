using System;
using System.Collections.Generic;
using alleBex.Core.Revit.Framework;
using Newtonsoft.Json;

namespace alleBex.Core.Revit.HangerPlacement
{
    /// <summary>What a hanger holds up.</summary>
    public enum HangerContentSelection
    {
        SingleRun,
        MultipleRuns
    }

    /// <summary>Where a run sits on its bearer.</summary>
    public enum ContentToBearer
    {
        Centered,
        Top,
        Bottom
    }

    /// <summary>The size of a hanger's hardware.</summary>
    public enum HardwareSize
    {
        Small,
        Medium,
        Large
    }

    /// <summary>How a trapeze hanger hangs from the structure.</summary>
    public enum TrapezeHangerAttachment
    {
        Rod,
        Beam
    }

    /// <summary>The size of a trapeze hanger's strut.</summary>
    public enum TrapezeHangerStrutSize
    {
        Shallow,
        Deep
    }

    /// <summary>The kind of a strut.</summary>
    public enum StrutType
    {
        Single,
        BackToBack
    }

    /// <summary>Where a hanger's rods stand.</summary>
    public enum RodCenterOption
    {
        StrutEnds,
        ContentEdges
    }

    /// <summary>What a hanger does where it meets another element.</summary>
    public enum CollisionAdjustments
    {
        None,
        Move,
        Warn
    }

    /// <summary>One tier of a trapeze hanger: its strut and how the runs sit on it.</summary>
    public class StrutTierData
    {
        public ContentToBearer ContentToBearer { get; set; }
        public TrapezeHangerStrutSize StrutSize { get; set; }
        public StrutType StrutType { get; set; }
    }

    /// <summary>
    /// A hanger family profile: the settings of the hangers of one nominal size (its name), with up to four strut
    /// tiers. Lengths are in feet.
    /// </summary>
    public class HangerFamiliesConfigurationProfileBase
    {
        /// <summary>The profile that every configuration keeps; it can't be renamed.</summary>
        internal const string ReservedName = "Default";

        public string Name { get; set; } = "";
        public HangerContentSelection ContentSelection { get; set; }
        public double Diameter { get; set; }
        public double Clearance { get; set; }
        public double Spacing { get; set; }
        public bool Enabled { get; set; } = true;
        public string Material { get; set; } = "";
        public bool Option { get; set; }
        public TrapezeHangerAttachment Attachment { get; set; }
        public StrutTierData StrutTier { get; set; } = new StrutTierData();
        public StrutTierData SecondStrutTier { get; set; } = new StrutTierData();
        public StrutTierData ThirdStrutTier { get; set; } = new StrutTierData();
        public StrutTierData FourthStrutTier { get; set; } = new StrutTierData();
        public double MaxSpacing { get; set; }
        public double BracingSpacing { get; set; }
        public bool Centered { get; set; }
        public RodCenterOption RodCenterOption { get; set; }
        public double Offset { get; set; }
        public HardwareSize HardwareSize { get; set; }
        public bool AutoSpacing { get; set; }
        public bool ShowWarnings { get; set; }
        public CollisionAdjustments CollisionAdjustment { get; set; }
        public double Thickness { get; set; }
        public double Extension { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public double MaximumLength { get; set; }
        public double MinimumLength { get; set; }
        public bool Sway { get; set; }
        public bool Hardware { get; set; }

        /// <summary>The nominal size that the profile is for: its name.</summary>
        public string NominalSize() => Name;
    }

    /// <summary>The document's hanger family profiles, and the colour that the placed hangers are shown in.</summary>
    public abstract class HangerFamiliesConfigurationDataBase : ConfigurationDataBase
    {
        /// <summary>The colour, as ARGB.</summary>
        public int Color { get; set; }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<HangerFamiliesConfigurationProfileBase> Profiles { get; set; } =
            new List<HangerFamiliesConfigurationProfileBase> { new HangerFamiliesConfigurationProfileBase { Name = HangerFamiliesConfigurationProfileBase.ReservedName } };
    }

    /// <summary>The hanger family profiles of the document.</summary>
    public class HangerFamiliesConfigurationData : HangerFamiliesConfigurationDataBase
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("9a4c2e71-5b3d-4f08-b6e2-7d1a9c3f5e20");

        internal override string RevitFieldName => nameof(HangerFamiliesConfigurationData);

        internal override string DefaultConfigurationData => new HangerFamiliesConfigurationData().Json;

        internal override IDocumentSource CreateEditor() => HangerFamiliesConfigurationForm.Create();
    }

    /// <summary>The texts and icon of the hanger profile editor.</summary>
    internal class MessageDialogOptions
    {
        public string Title => "Hanger Family Profiles";

        /// <summary>The editor's help page: none.</summary>
        public string ProfileDescription => null;

        /// <summary>The editor's window icon: none of its own (the add-in's art is its ribbon image, no window icon).</summary>
        internal System.IO.Stream Icon => null;
    }
}
