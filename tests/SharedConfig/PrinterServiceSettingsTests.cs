/*
 * Tests ConfigManagement against the real machine-wide Config.json. Each test instance saves the
 * file's text when it is constructed, and Dispose writes that text back, or deletes the file if
 * there was none.
 */
using SharedConfig;

namespace Bellavex.Tests.SharedConfig;

// The printer service reads its ApiUrl through ConfigManagement from the machine-wide settings file.
public class PrinterServiceSettingsTests : IDisposable
{
    private static readonly string FilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        "BellavexRestaurantPrinterServiceConfiguration", "Config.json");
    private readonly string? _saved = File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;

    public void Dispose()
    {
        if (_saved is null) File.Delete(FilePath); else File.WriteAllText(FilePath, _saved);
    }

    [Fact]
    public void A_missing_file_gives_no_value()
    {
        var config = new ConfigManagement();
        File.Delete(FilePath);

        Assert.False(config.IsConfigFileExists());
        Assert.Null(config.GetConfig("ApiUrl").Data);
    }

    [Fact]
    public void A_key_is_found_at_any_depth_and_SetConfig_overwrites_it()
    {
        var config = new ConfigManagement();
        File.WriteAllText(FilePath, "{\"Service\":{\"ApiUrl\":\"http://old\"},\"LicenseKey\":\"\"}");

        Assert.Equal("http://old", config.GetConfig("ApiUrl").Data);
        // An absent key in an existing file yields an empty string, whereas a missing file yields
        // null.
        Assert.Equal("", config.GetConfig("Missing").Data);

        Assert.True(config.SetConfig("ApiUrl", "http://new").Success);
        // A fresh instance rereads the file, which shows the change was persisted.
        Assert.Equal("http://new", new ConfigManagement().GetConfig("ApiUrl").Data);
        // SetConfig rewrites the file without dropping the other keys.
        Assert.Contains("\"LicenseKey\":\"\"", File.ReadAllText(FilePath));
    }
}
