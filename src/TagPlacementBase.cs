/*
 * Extends tag placement by reading three per-element settings after the base placement runs. The
 * settings are a list of ids to skip for number tags, whether to place number tags, and whether to
 * place dimensions. The list is read from a text parameter of the context element, split into
 * trimmed, integer-only entries and stored as a set. The two flags come from boolean parameters,
 * with constant defaults when the parameter is not found. Subclasses building views read these
 * properties after PlaceAnnotations has run.
 */
using System.Collections.Generic;
using System.Linq;
using Talnelia.Autodesk.Revit.PublicDefinitions;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal abstract class TagPlacementBase : TagCommandBase
    {
        /// <summary>
        /// Stays null until PlaceAnnotations has run at least once.
        /// </summary>
        private IReadOnlyCollection<int> _numberTagIgnoreIds;
        private bool _placeNumberTag;
        private bool _placeDimensions;

        /// <summary>
        /// Both flags start from constant defaults, so they hold a value even before any element
        /// has been read.
        /// </summary>
        protected TagPlacementBase()
        {
            _placeNumberTag = IntConstants.Get(6280) != 0;
            _placeDimensions = IntConstants.Get(6284) != 0;
        }

        internal IReadOnlyCollection<int> NumberTagIgnoreIds
        {
            get => _numberTagIgnoreIds;
            private set => _numberTagIgnoreIds = value;
        }

        internal bool PlaceNumberTags
        {
            get => _placeNumberTag;
            set => _placeNumberTag = value;
        }

        internal bool PlaceDimensions
        {
            get => _placeDimensions;
            set => _placeDimensions = value;
        }

        internal override void PlaceAnnotations(OperationContext context, Document document)
        {
            // A HashSet collapses repeated ids, so an entry listed twice is stored once.
            var numberTagIgnoreIds = new HashSet<int>();

            // The base placement runs first, and the three settings below are read only after it
            // returns.
            base.PlaceAnnotations(context, document);

            if (ElementQueries.TryGetParameter(context.Element, ResourceStrings.GetString(24996), out Parameter param,
                    (ParameterScope)IntConstants.Get(6248)))
            {
                // Builds a single-character separator array from constants, which is then used to
                // split the parameter text.
                var separators = new char[IntConstants.Get(6252)];
                separators[IntConstants.Get(6256)] = (char)IntConstants.Get(6260);

                // Entries are trimmed before they are tested, so an entry of only spaces counts as
                // empty. Whether an entry is kept then depends on how its emptiness compares with
                // a constant.
                CollectionHelper.ForEach(
                    param.AsString()
                        .Split(separators)
                        .Select(entry => entry.Trim())
                        .Where(entry =>
                            (entry.Any() ? 1 : 0) == IntConstants.Get(88064)
                        ),
                    entry =>
                    {
                        // Entries that are not integers, such as "A1", are silently dropped, while
                        // " 12 " trims to 12 and is added.
                        if (int.TryParse(entry, out var intVal))
                            numberTagIgnoreIds.Add(intVal);
                    });
            }

            // If the parameter is missing, the constant default is used instead.
            PlaceNumberTags = ElementQueries.GetParameterValue<bool>(
                context.Element,
                ResourceStrings.GetString(25035),
                IntConstants.Get(6264) != 0,
                (ParameterScope)IntConstants.Get(6268)
            );

            PlaceDimensions = ElementQueries.GetParameterValue<bool>(
                context.Element,
                ResourceStrings.GetString(25056),
                IntConstants.Get(6272) != 0,
                (ParameterScope)IntConstants.Get(6276)
            );

            // The property is assigned only at the end, so it keeps its previous value until the
            // whole list has been parsed.
            NumberTagIgnoreIds = numberTagIgnoreIds;
        }
    }
}
