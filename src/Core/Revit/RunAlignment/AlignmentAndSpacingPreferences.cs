/*
 * Holds the run elevation alignment and horizontal spacing choices as public settable properties
 * that XmlSerializer can read. Load returns them from an XML file in the CommandContext user
 * folder, or a new instance with the initializer defaults when that file is absent.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace alleBex.Core.Revit.RunAlignment
{
    [Serializable]
    public class AlignmentAndSpacingPreferences
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. It builds the object first, so
        /// properties missing from the XML keep the initializer values below.
        /// </summary>
        public AlignmentAndSpacingPreferences() { }

        public bool RunElevationAlignment { get; set; } = true;
        public AlignmentType ElevationAlignmentType { get; set; } = AlignmentType.Center;
        public AlignmentBasis AlignmentBasis { get; set; }
        public int SelectedReferencePlaneElementId { get; set; } = -1;
        public double OffsetValue { get; set; }
        public double UserEnteredZ { get; set; }
        public bool IncludeInsulation { get; set; }

        public bool RunHorizontalSpacing { get; set; } = true;  
        public SpacingType SpacingType { get; set; } = SpacingType.CommonSpacing;

        public double CenterToCenterRounding { get; set; } = 0.0;
        public double CenterToCenterPadding { get; set; } = 0.0;
        public double EdgeToEdgeRounding { get; set; } = 0.0;
        public double EdgeToEdgeSpacing { get; set; } = 0.0;
        public double CommonSpacing { get; set; } = 0.0;

        /// <summary>
        /// The user's preferences, from the file of this class's name in the user's folder of the product; the
        /// defaults when there is none.
        /// </summary>
        internal static AlignmentAndSpacingPreferences Load()
        {
            // The file name comes from nameof, giving "AlignmentAndSpacingPreferences.xml".
            // Renaming the class would change the file looked for, and a previously written file
            // would then not be found.
            string path = Path.Combine(new CommandContext().UserFolder, nameof(AlignmentAndSpacingPreferences) + ".xml");
            if (!File.Exists(path))
            {
                return new AlignmentAndSpacingPreferences();
            }
            using (var stream = File.OpenRead(path))
            {
                // A file that does not match this type's XML shape makes Deserialize throw
                // InvalidOperationException, and nothing here catches it.
                return (AlignmentAndSpacingPreferences)new XmlSerializer(typeof(AlignmentAndSpacingPreferences)).Deserialize(stream);
            }
        }
    }
}
