/*
 * Four optional update fields; the strings and the nullable language id can each stay null.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
    public class UserPatchParams
    {
        public string Email { get; set; }
        public string UserName { get; set; }
        public int? DefaultTranslateLanguageId { get; set; }
        public string PhoneNumber { get; set; }
    }
}
