/*
 * Pairs a project's integer id with its name.
 */
namespace alleBex.Materials.Revit
{
	class Project
	{
		public Project()
		{
		}

		public int id { get; set; }
		public string name { get; set; }
	}
}
