/*
 * Nests a company id and a person id in two separate objects, each holding one integer.
 */
namespace alleBex.Materials.Revit
{
	class LoginData
	{
		public LoginData()
		{
		}

		public CompanyInfo Company { get; set; }
		public PersonInfo Person { get; set; }
	}

	class CompanyInfo
	{
		public CompanyInfo()
		{
		}

		public int companyId { get; set; }
	}

	class PersonInfo
	{
		public PersonInfo()
		{
		}

		public int personId { get; set; }
	}
}
