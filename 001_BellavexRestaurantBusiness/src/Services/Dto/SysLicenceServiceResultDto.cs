/*
 * Bundles a license service token, the license details and the client list in one result.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SysLicenceServiceResultDto
    {
        public SysLicenseServiceTokenDto Token { get; set; }

        public SysAppLicenseDto Details { get; set; }

        public List<SysAppLicenseClientDto> Clients { get; set; }
    }
}
