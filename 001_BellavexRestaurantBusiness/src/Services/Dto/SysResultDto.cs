/*
 * Carries only a boolean Status as a result.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SysResultDto
    {
        public bool Status { get; set; }
    }
}
