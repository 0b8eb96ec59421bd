/*
 * Base for run alignment configuration data: derived types supply the spacing for a pair of trade
 * sizes, and the Revit data field defaults to the run alignment one.
 */
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Utility;
using System.Xml.Serialization;

namespace alleBex.Core.Revit.RunAlignment
{
    public abstract class RunAlignmentConfigurationDataBase : ConfigurationDataBase
    {
        protected internal abstract double GetTradeSizeSpacing(double size1, double size2);

        internal override string RevitFieldName => Strings.RevitDataField_RunAlignment;
    }
}
