/*
 * Pairs an application id string with a client count.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SysAppLicenseAddonCountDto
    {
        public string ApplicationId { get; set; }

        public int ClientCount { get; set; }
    }
}
