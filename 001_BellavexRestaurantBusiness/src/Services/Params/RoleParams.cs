/*
 * Options for listing roles: translation language and flag plus admin group, employee, packet and
 * customer flags.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class RoleParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool AdminGroup { get; set; }
		public bool Employee { get; set; }
		public bool Packet { get; set; }
		public bool Customer { get; set; }
	}
}
