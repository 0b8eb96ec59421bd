using System;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    ///     Class to hold the element and pass the data to the subscribed functions
    /// </summary>
    class ElementProcessedEventArgs : EventArgs
    {
        private readonly Element _element;
        private Element[] _allElements;
        private OptionLevel _rstResult;
        public ElementProcessedEventArgs(Element e)
        {
            _element = e;
            //Allocate the new array to store single element to show processed element
            _allElements = new Element[1] {e};
            // Starts as Succeeded until a subscriber sets another value.
            _rstResult = OptionLevel.Succeeded;
        }

        public Element Element
        {
            get { return _element; }
        }

        /// <summary>
        /// Setting this replaces the whole list but leaves Element unchanged; later subscribers see
        /// the replacement.
        /// </summary>
        public Element[] ProcessedElements
        {
            get { return _allElements; }
            set { _allElements = value; }
        }

        public OptionLevel Result
        {
            get { return _rstResult; }
            set { _rstResult = value; }
        }
    }
}
