/*
 * Holds a nullable Open flag for listing end-of-day records; null leaves it unset.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class EndOfDayGetAllParams
	{
		public bool? Open { get; set; }
	}
}
