/*
 * Shared constants for caching the result of the licence check.
 */
namespace Bellavex.Restoran.Contracts;

public static class PelvetroConstants
{
    public static class License
    {
        public const string LicenceCheckCacheKey = "LicCheck_AppLicenses";
        /// <summary>
        /// 60 * 24 = 1440 minutes, which is one day.
        /// </summary>
        public const int LicenceCacheExpirationMinutes = 60 * 24;
    }
}
