/*
 * Names the app client, by name, optional id and UUID, for a refreshed login.
 */
namespace Bellavex.Restaurant.Business.Services.Authentication.Dto
{
	public class RefreshLoginDto
	{
		public string AppClientName { get; set; }
		public int? AppClientId { get; set; }
		public string AppClientUuid { get; set; }
	}
}
