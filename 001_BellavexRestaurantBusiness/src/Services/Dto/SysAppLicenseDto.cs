/*
 * License details whose raw fields are all strings, with two derived expiry properties that are
 * computed from LastUsageTime on every read rather than stored.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SysAppLicenseDto
    {
        public string Id { get; set; }

        public string Code { get; set; }

        public string Status { get; set; }

        public string TimeAct { get; set; }

        public string TimeUpdate { get; set; }

        public string UserCount { get; set; }

        public string LastUsageTime { get; set; }

        public List<SysAddonCountDto> AddonCount { get; set; }

        public DateTimeOffset ExpiresOnOffset
        {
            get
            {
                // Reads LastUsageTime as Unix seconds, so "60" gives the epoch plus one minute at
                // offset zero; a null string converts to 0 and gives the epoch itself, and
                // non-numeric text throws FormatException.
                return DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(LastUsageTime));
            }
        }

        public DateTime ExpiresOn
        {
            get
            {
                // The clock time of that offset value, returned with DateTimeKind.Unspecified.
                return ExpiresOnOffset.DateTime;
            }
        }

        public string HardwareId { get; set; }

        public string OrganizationKey { get; set; }
    }
}
