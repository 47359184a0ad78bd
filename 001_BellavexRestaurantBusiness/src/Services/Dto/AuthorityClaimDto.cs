/*
 * Describes a claim by id, text and on/off status, with a list of translations that each carry
 * text, a language id and a language code.
 */
using System.Collections.Generic;
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AuthorityClaimDto {
        public int Id { get; set; }
        public string Claim { get; set; }
        public bool Status { get; set; }
        public List<AuthorityClaimTranslateDto> Translate { get; set; }
    }

    public class AuthorityClaimTranslateDto {
        public string Translate { get; set; }
        public int LanguageId { get; set; }
        public string Code { get; set; }
    }

}
