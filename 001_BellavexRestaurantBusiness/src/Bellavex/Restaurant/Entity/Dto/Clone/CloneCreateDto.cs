/*
 * Carries one flag, Synchronous, for a clone create request.
 */
namespace Bellavex.Restaurant.Entity.Dto.Clone
{
    public class CloneCreateDto
    {
        public bool Synchronous { get; set; }
    }
}
