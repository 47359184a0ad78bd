/*
 * Wraps a single Token string for the license service result.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SysLicenseServiceTokenDto
    {
        public string Token { get; set; }
    }
}
