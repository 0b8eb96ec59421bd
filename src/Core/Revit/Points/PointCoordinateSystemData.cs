/*
 * Supplies the fixed schema GUID, field name, default file name and default data that the
 * configuration base class works with for a coordinate-system setup. It also carries the chosen
 * origin point and whether true north is used. The default data comes from serializing
 * PointCoordinateSystemModel.Default.
 */
using System;
using Autodesk.Revit.DB;
using alleBex.Core.Revit;
using alleBex.Core.Revit.Framework;

namespace alleBex.Core.Revit.Points
{
    [Serializable]
    public class PointCoordinateSystemData : ConfigurationDataBase
    {
        public PointCoordinateSystemData()
        {
        }

        internal override Guid RevitStorageSchemaGuid
        {
            get
            {
                // Parsed from the same literal on every read, so each call yields an equal GUID.
                return new Guid("4be271ab-1ca8-49fd-ade0-52c75bfedf70");
            }
        }

        internal override string RevitFieldName
        {
            get
            {
                return "CoordinateSystemSetup";
            }
        }

        internal override string DefaultConfigurationData
        {
            get
            {
                // Serialized anew on each read, so the result follows whatever the default model
                // holds at that moment.
                return PointCoordinateSystemModel.Default.Serialize();
            }
        }

        internal override string DefaultConfigurationFileName
        {
            get
            {
                return "Coordinate System Setup";
            }
        }

        internal override IDocumentSource CreateEditor()
        {
            return null;
        }

        public OriginPoint OriginPoint { get; set; }

        public bool UseTrueNorth { get; set; }
    }
}
