namespace Bellavex.Restoran.Contracts.Configuration;

public class WebHooksConfig
{
    /// <summary>
    /// web hook enabled for this server
    /// <para>
    /// will be ignored if Urls is null or without items
    /// </para>
    /// </summary>
    public bool Enabled { get; set; }
    public string[]? Urls { get; set; }

    public bool IsValid
    {
        get
        {
            // Hooks only count as usable when enabled and at least one URL is set; an empty array
            // disables them.
            return Enabled && Urls != null && Urls.Length > 0;
        }
    }

    /// <summary>
    /// Off by default, with Urls left null. A new instance each time: AppSettingsConfig starts its
    /// WebHooks from it and the configuration binder fills that instance in.
    /// </summary>
    public static WebHooksConfig Default => new()
    {
        Enabled = false
    };
}
