/*
 * Pairs a Revit element with a list of its open connectors, either passed in or gathered from the
 * element and optionally narrowed to outgoing pipe connectors.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal class ElementConnectors
    {
        private readonly Element _element;
        private readonly List<Connector> _openConnectors;

        // Constructor 1: Direct constructor that takes all parameters
        public ElementConnectors(Element element, List<Connector> openConnectors)
        {
            _element = element;
            _openConnectors = openConnectors;
        }

        // Constructor 2: Constructor that takes an element and calls GetOpenConnectors internally
        public ElementConnectors(Element element, bool onlyPipeConnectors = false)
        {
            _element = element;

            if (onlyPipeConnectors)
            {
                // A connector is kept only if it is a pipe connector and its direction is Out; the
                // spread copies matches into a new list.
                _openConnectors = [.. element.GetOpenConnectors().Where(c => c.IsPipeConnector() && c.GetDirection() == FlowDirectionType.Out)];
            }
            else
            {
                _openConnectors = [.. element.GetOpenConnectors()];
            }
        }

        // Properties
        public Element Element => _element;
        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<Connector> OpenConnectors => _openConnectors;
    }
}
