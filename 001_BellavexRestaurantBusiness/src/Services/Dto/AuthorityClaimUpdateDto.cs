/*
 * Identifies a claim by id and carries only a status flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AuthorityClaimUpdateDto {
        public int Id { get; set; }
        public bool Status { get; set; }
    }
}
