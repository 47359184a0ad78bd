/*
 * Holds one Detail flag used when listing companies.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class CompanyGetAllParams
	{
		public bool Detail { get; set; }
	}
}
