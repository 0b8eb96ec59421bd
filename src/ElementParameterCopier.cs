/*
 * Copies named instance parameter values from one source element onto each non-null destination,
 * then invokes an optional callback. SourceElement, DestinationElements and ParameterNames must be
 * set before CopyParameters runs. Each individual value copy is handled by
 * ElementQueries.CopyParameterValue.
 */
namespace alleBex
{
    using Talnelia.Autodesk.Revit.PublicDefinitions;
    using Autodesk.Revit.DB;
    using System.Linq;
    using System.Collections.Generic;
    using System;

    class ElementParameterCopier
    {
        Element sourceElement;

        Element[] destinationElements;

        IEnumerable<string> parameterNames;

        /// <summary>
        /// Invoked once after all destinations are processed and receives this copier, so the
        /// caller can read back its inputs; null means no callback.
        /// </summary>
        Action<ElementParameterCopier> onCopyComplete;

        public Element SourceElement
        {
            get => sourceElement;
            set => sourceElement = value;
        }

        public Element[] DestinationElements
        {
            get => destinationElements;
            set => destinationElements = value;
        }

        public IEnumerable<string> ParameterNames
        {
            get => parameterNames;
            set => parameterNames = value;
        }

        public Action<ElementParameterCopier> OnCopyComplete
        {
            get => onCopyComplete;
            set => onCopyComplete = value;
        }


        public void CopyParameters()
        {
            // Null entries are skipped without notice; an empty or all-null array still reaches
            // the callback.
            var nonNullDestinations = DestinationElements
                .Where(ed => ed != null);

            foreach (var destination in nonNullDestinations)
            {
                // Every name is copied to every destination, and ParameterNames is enumerated
                // again for each destination.
                foreach (var pn in ParameterNames)
                    ElementQueries.CopyParameterValue(SourceElement, destination, pn, false, ParameterScope.Instance);
            }

            if (OnCopyComplete != null)
                OnCopyComplete(this);
        }
    }
}
