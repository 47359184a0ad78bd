/*
 * Holds the API address and license key as plain settable properties.
 */
namespace SharedConfig
{
    public class ConfigModel
    {
        public string ApiUrl { get; set; }
        public string LicenseKey { get; set; }
    }
}
