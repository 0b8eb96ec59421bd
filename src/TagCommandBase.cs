using System.Collections.Generic;
using Autodesk.Revit.DB;
using Talnelia.Util.Logging;

namespace alleBex
{
    /// <summary>What a view builder works on: the element (an assembly) whose view it makes.</summary>
    internal class OperationContext
    {
        internal Element Element { get; set; }
    }

    /// <summary>
    /// A step that makes one view of a sheet: the view's type, template and name, read from the element before the
    /// view is made, and the annotations placed after.
    /// </summary>
    internal abstract class TagCommandBase
    {
        /// <summary>The view template that the view is given; the invalid id for none.</summary>
        internal ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The type that the view is given; null keeps the type that the view is made with.</summary>
        internal ViewFamilyType ViewFamilyType { get; set; }

        internal string ViewName { get; set; }

        /// <summary>Whether the step changes the document, and so needs an open transaction.</summary>
        internal bool RequiresTransaction { get; set; }

        /// <summary>Reads the step's settings from <paramref name="context"/>'s element.</summary>
        internal virtual void Execute(OperationContext context, Document document)
        {
        }

        /// <summary>Reads what the step annotates on its view.</summary>
        internal virtual void PlaceAnnotations(OperationContext context, Document document)
        {
        }
    }

    /// <summary>The views of a title block's sheet: the steps that make them.</summary>
    internal abstract class ViewSetBase<P, V> where P : TitleBlockBase<V, P> where V : ViewSetBase<P, V>
    {
    }

    /// <summary>The views of a spool's sheet.</summary>
    internal sealed class SpoolViewSet : ViewSetBase<SpoolTitleBlock, SpoolViewSet>
    {
    }

    /// <summary>The check of a spool sheet's title block, before its sheet is made.</summary>
    internal sealed class SpoolTitleBlock : TitleBlockBase<SpoolViewSet, SpoolTitleBlock>
    {
        /// <summary>A spool sheet has no settings beyond its title block's.</summary>
        protected override bool ValidateConfig(ref List<string> errors) => true;

        /// <summary>Whether the title block <paramref name="titleBlockFamilyName"/> of <paramref name="document"/> is there, or the user goes on without it.</summary>
        internal static bool Check(Document document, string titleBlockFamilyName, Logger log)
        {
            var check = new SpoolTitleBlock();
            check.Initialize(document, titleBlockFamilyName, log);
            return check.Run();
        }
    }
}
