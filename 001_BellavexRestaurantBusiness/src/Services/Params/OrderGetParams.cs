/*
 * Options for fetching one order: translation language and flag plus packet, serve and come-get-it
 * flags.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Packet { get; set; }
		public bool Serve { get; set; }
		public bool ComeGetIt { get; set; }
	}
}
