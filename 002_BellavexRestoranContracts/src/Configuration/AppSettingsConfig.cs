/*
 * Application settings bound from configuration, plus a shared Default used when none are
 * supplied.
 */
namespace Bellavex.Restoran.Contracts.Configuration;

public class AppSettingsConfig
{
   



    public bool SeedDataUpdate { get; set; }

    public bool DisableClientValidation { get; set; }


    public bool DataChangeLogEnabled { get; set; } = false;

    /// <summary>
    /// Unlike a fresh instance, Default turns SeedDataUpdate on, while a bound section that omits
    /// that key leaves it false.
    /// </summary>
    public static AppSettingsConfig Default { get; } = new AppSettingsConfig
    {
        DisableClientValidation = false
        , SeedDataUpdate = true
        , DataChangeLogEnabled = false
        , PrinterReportLogCleanDurationInDays = 7
        , WebHooks = WebHooksConfig.Default
    };


    public WebHooksConfig WebHooks { get; set; } = WebHooksConfig.Default;


    public int PrinterReportLogCleanDurationInDays { get; set; } = 7;
}
