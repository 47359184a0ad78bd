/*
 * Flag and search options for a user lookup. Active alone is nullable and can be left unset, while
 * the other flags default to false.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
    public class PublicUserParams
    {
        public bool CaseGroup { get; set; }
        public bool Packet { get; set; }
        public bool Waiter { get; set; }
        public int LanguageIdToTranslate { get; set; }
        public string Search { get; set; }
        public bool Deleted { get; set; }
        public bool? Active { get; set; }
    }
}
