/*
 * Holds a breakdown type and a name as a plain pair of text properties.
 */
namespace alleBex.Materials.Revit
{
	class BreakdownMapping
	{
		public BreakdownMapping()
		{
		}

		public string breakdownType { get; set; }
		public string name { get; set; }
	}
}
