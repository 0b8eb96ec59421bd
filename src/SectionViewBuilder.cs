/*
 * Creates a section or detail view around a bounding box, seen from one of four sides. Execute
 * reads the direction and the view kind from parameters on the tagged element and stores them in
 * Direction and ViewFamilyType. CreateSectionView then turns the box's extents into a crop box
 * oriented for that direction and picks the factory from the view family. Execute must run first,
 * because CreateSectionView relies on both values being set.
 */
namespace alleBex
{
    using System;

    using Talnelia.Autodesk.Revit.PublicDefinitions;

    using Autodesk.Revit.DB;

    internal class SectionViewBuilder : TagCommandBase
    {
        const string SectionDirectionParameterName = "Section Direction";

        SectionDirection _Direction;

        public SectionViewBuilder()
        {
        }

        /// <summary>
        /// Each member picks the box axis used as the section's Z axis: Right uses +X, Front +Y,
        /// Left -X and Back -Y.
        /// </summary>
        internal enum SectionDirection
        {
            Right,
            Front,
            Left,
            Back
        }

        internal SectionDirection Direction
        {
            get => this._Direction;
            private set => this._Direction = value;
        }

        internal override void Execute(OperationContext context, Document document)
        {
            base.Execute(context, document);

            var sectionView = ElementQueries.GetParameterValue<string>(
                context.Element, ResourceStrings.GetString(6982), null, ParameterScope.InstanceOrType);

            string parameterValueAsString;

            if (sectionView is null)
            {
                parameterValueAsString = string.Empty;
            }
            else
            {
                // Lowercasing and trimming mean that case and surrounding spaces do not affect the
                // comparisons below, so " ABC " compares as "abc".
                parameterValueAsString = sectionView.ToLowerInvariant().Trim();
            }

            string parameterValue = parameterValueAsString;

            // A value that matches none of the strings leaves Direction unchanged, which on a new
            // instance is Right, the enum's first member.
            if (parameterValue != ResourceStrings.GetString(7017))
            {
                if (parameterValue == ResourceStrings.GetString(7028)
                    || parameterValue == ResourceStrings.GetString(7033))
                {
                    this.Direction = SectionDirection.Front;
                }
                else
                {
                    if (parameterValue == ResourceStrings.GetString(7044))
                    {
                        this.Direction = SectionDirection.Left;
                    }
                    else
                    {
                        if (parameterValue == ResourceStrings.GetString(7053)
                            || parameterValue == ResourceStrings.GetString(7062))
                        {
                            this.Direction = SectionDirection.Back;
                        }
                    }
                }
            }
            else
            {
                this.Direction = SectionDirection.Right;
            }

            var sectionTypeGroup = ElementQueries.GetParameterValue<string>(
                context.Element, ResourceStrings.GetString(6897), null, ParameterScope.InstanceOrType);

            // A view type that is already assigned is kept; otherwise a case-insensitive substring
            // match in the second parameter selects the default detail type, and anything else,
            // including a missing value, selects the default section type.
            if (this.ViewFamilyType is null)
            {
                var sectionType = sectionTypeGroup != null && sectionTypeGroup.IndexOf(ResourceStrings.GetString(7071), StringComparison.OrdinalIgnoreCase) >= 0
                    ? ElementTypeGroup.ViewTypeDetailView
                    : ElementTypeGroup.ViewTypeSection;

                this.ViewFamilyType = document.GetElement(document.GetDefaultElementTypeId(sectionType)) as ViewFamilyType;
            }
        }

        internal virtual ViewSection CreateSectionView(Document document, BoundingBoxXYZ boundingBox)
        {
            var upDirection = XYZ.BasisZ;
            var direction = this.Direction;

            XYZ sectionDirection;
            double left, right, near, far;

            // Each case sets the viewing axis and expresses the box's horizontal extents along the
            // new view X and Z axes, so left stays below right and near below far.
            switch (direction)
            {
                case SectionDirection.Right:
                    sectionDirection = boundingBox.Transform.BasisX;
                    right = boundingBox.Max.Y;
                    left = boundingBox.Min.Y;
                    far = boundingBox.Max.X;
                    near = boundingBox.Min.X;
                    break;
                // With BasisY as Z, view X is Z × Y = -X, so the X extents flip sign and swap: for
                // Min.X 1 and Max.X 4, left becomes -4 and right -1.
                case SectionDirection.Front:
                    sectionDirection = boundingBox.Transform.BasisY;
                    far = boundingBox.Max.Y;
                    near = boundingBox.Min.Y;
                    right = -boundingBox.Min.X;
                    left = -boundingBox.Max.X;
                    break;
                // Left and Back are worked out the same way: for Left, view X is -Y and view Z is
                // -X, so both ranges are negated; for Back, view X is +X and only the Y range is
                // negated.
                case SectionDirection.Left:
                    sectionDirection = boundingBox.Transform.BasisX.Negate();
                    far = -boundingBox.Min.X;
                    near = -boundingBox.Max.X;
                    right = -boundingBox.Min.Y;
                    left = -boundingBox.Max.Y;
                    break;
                case SectionDirection.Back:
                    sectionDirection = boundingBox.Transform.BasisY.Negate();
                    far = -boundingBox.Min.Y;
                    near = -boundingBox.Max.Y;
                    right = boundingBox.Max.X;
                    left = boundingBox.Min.X;
                    break;
                default:
                    // This is reached only for a Direction value outside the four named members.
                    throw new ArgumentOutOfRangeException();
            }

            var sectionTransform = Transform.Identity;

            // BasisX is the cross product of the up and viewing axes, giving a right-handed frame
            // with world Z as the view's up direction.
            sectionTransform.BasisY = upDirection;
            sectionTransform.BasisZ = sectionDirection;
            sectionTransform.BasisX = upDirection
                .CrossProduct(sectionDirection);
            sectionTransform.Origin = boundingBox.Transform.Origin;

            var sectionViewBoundingBox = new BoundingBoxXYZ();

            // View Y is world Z, so the box's vertical range carries over unchanged, while the
            // remapped values fill view X and view Z.
            sectionViewBoundingBox.Max = new XYZ(right, boundingBox.Max.Z, far);
            sectionViewBoundingBox.Min = new XYZ(left, boundingBox.Min.Z, near);
            sectionViewBoundingBox.Transform = sectionTransform;

            // The view family chosen in Execute decides the factory: a detail family uses
            // CreateDetail and every other family uses CreateSection.
            if (this.ViewFamilyType.ViewFamily != ViewFamily.Detail)
                return ViewSection.CreateSection(document, this.ViewFamilyType.Id, sectionViewBoundingBox);

            return ViewSection.CreateDetail(document, this.ViewFamilyType.Id, sectionViewBoundingBox);
        }
    }
}
