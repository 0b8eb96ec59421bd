/*
 * Carries one upload request: a sync id, a project id, a workstation name, sign-in fields and a
 * list of design elements whose values are all text except one id.
 */
using System.Collections.Generic;

namespace alleBex.Materials.Revit
{
	class DesignSyncUploadData
	{
		public DesignSyncUploadData()
		{
		}

		public int designSyncId { get; set; }
		public int projectId { get; set; }
		public string workstationName { get; set; }
		/// <summary>
		/// Starts as null, since no initializer or constructor here creates the list.
		/// </summary>
		public List<DesignElement> elements { get; set; }
		public string emailAddress { get; set; }
		public string password { get; set; }
	}

	class DesignElement
	{
		public DesignElement()
		{
		}

		public string revitUniqueId { get; set; }
		public string unmappedParameters { get; set; }
		public string description { get; set; }
		public string uom { get; set; }
		public string length { get; set; }
		public string drawing { get; set; }
		public string area { get; set; }
        public string floor { get; set; }
		public string system { get; set; }
		public string kit { get; set; }
		public string phase { get; set; }
		public string revitCategory { get; set; }
		public string revitSubcategory { get; set; }
		/// <summary>
		/// Each element keeps its own designSyncId, apart from the request's; nothing here makes
		/// the two match.
		/// </summary>
		public int designSyncId { get; set; }
	}
}
