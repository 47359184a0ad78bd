/*
 * Holds a courier's editable fields: name, last name, user name and active flag.
 */
namespace Bellavex.Restaurant.Business.Services.Courier.Dto
{
	public class CourierUpdateDto
	{
		public string Name { get; set; }
		public string LastName { get; set; }
		public string UserName { get; set; }
		public bool Active { get; set; }
	}
}
