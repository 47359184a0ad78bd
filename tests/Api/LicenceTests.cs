/*
 * Exercises the licence routes of the shared "api" fixture on a database where no licence is
 * expected to exist. Most tests log in through the host without the licence filter and assert the
 * status and error code that each route returns. LicensedAsync instead builds a client of the host
 * that keeps the filter and adds the X-Licence headers the check reads. All tests share one
 * database, so A4 puts back the setting it changes.
 */
using Bellavex.Restaurant.API;
using Bellavex.Restaurant.Business.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// Jobs A2, A3, A4, A5, A6, B2: applications, app clients and devices, the system API config, licence clients, licences
// and the daily licence refresh, without a licence (none can be had: the licence server is unreachable) and behind the
// licence check where the route keeps it.
[Collection("api")]
public class LicenceTests(ApiHost api)
{
    /// <summary>
    /// A null argument leaves that X-Licence header out, and the theory at the end relies on this
    /// to provoke the check's refusals.
    /// </summary>
    private async Task<HttpClient> LicensedAsync(string? applicationId = null, string? organizationId = null)
    {
        var client = api.LicensedClient();
        // The licensed host was built with the same database setting as the other host, and the
        // test relies on it accepting a token issued through the other host's login.
        client.DefaultRequestHeaders.Authorization = (await api.LoginAsync()).DefaultRequestHeaders.Authorization;
        client.DefaultRequestHeaders.Add("OrganizationId", "1");
        if (applicationId is not null) client.DefaultRequestHeaders.Add("X-Licence-ApplicationId", applicationId);
        if (organizationId is not null) client.DefaultRequestHeaders.Add("X-Licence-OrganizationId", organizationId);
        return client;
    }

    [Fact]
    public async Task A2_applications_are_listed_and_an_activation_key_cannot_be_added_without_the_licence_server()
    {
        var client = await api.LoginAsync();
        var apps = await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Application");
        // Application 8000 must be listed and active, because it is the id the licensed tests send
        // as X-Licence-ApplicationId.
        Assert.Contains(apps["data"]!.AsArray(), a => (int)a!["id"]! == 8000 && (bool)a["activate"]!);

        var (status, body) = await ApiHost.Try(client, HttpMethod.Post, "/api/v1/Application/client", new { activation_key = "A2-KEY" });
        Assert.Equal((400, "LicenseServiceLicenseDetailNotFound"), (status, (string)body!["error"]!));
        Assert.Equal("LicenceNotFound", (string)(await ApiHost.Try(client, HttpMethod.Get, "/api/v1/Application/activationkey")).Body!["error"]!);
    }

    [Theory]
    [InlineData("symwaiter")]
    [InlineData("symcashier")]
    [InlineData("symnumerator")]
    public async Task A3_a_device_without_a_licence_seat_is_not_registered_and_has_no_config(string device)
    {
        var client = await api.LoginAsync();
        var uuid = $"A3-{device}-{Guid.NewGuid()}";

        // Without a licence seat, each of the three device types is refused with 400
        // DeviceNotLimitedLicence, and its check and config routes then answer 404.
        var register = await ApiHost.Try(client, HttpMethod.Post, $"/api/v1/Application/{device}/register", new { client_name = "A3", uuid });
        Assert.Equal((400, "DeviceNotLimitedLicence"), (register.Status, (string)register.Body!["error"]!));
        foreach (var (method, url) in new[] { (HttpMethod.Get, $"check/{uuid}"), (HttpMethod.Get, "config/1"), (HttpMethod.Put, "config/1") })
        {
            // The menu_id body goes with every request, GETs included, since Try attaches any body
            // that is not null.
            var (status, body) = await ApiHost.Try(client, method, $"/api/v1/Application/{device}/{url}", new { menu_id = 1 });
            Assert.Equal((404, "ApplicationConfigNotFound"), (status, (string)body!["error"]!));
        }
    }

    [Fact]
    public async Task A4_the_system_api_config_is_read_and_set_behind_the_licence_check()
    {
        var client = await LicensedAsync();
        var config = (await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Application/symapi/config"))["data"]!;
        // It keeps the currency and central_api values that were read, so the PUT changes only the
        // error message language.
        var update = new { currency_unit_id = (int)config["currency_unit_id"]!, central_api = (bool)config["central_api"]!, error_message_language_code = "en" };
        try
        {
            var updated = await ApiHost.Send(client, HttpMethod.Put, "/api/v1/Application/symapi/config", update);
            Assert.Equal("en", (string)updated["data"]!["error_message_language_code"]!);
        }
        finally
        {
            // This restores the language that was read, so later tests on the shared database see
            // the earlier config even when the assert above fails.
            await ApiHost.Send(client, HttpMethod.Put, "/api/v1/Application/symapi/config",
                update with { error_message_language_code = (string)config["error_message_language_code"]! });
        }
    }

    [Fact]
    public async Task A5_licence_client_routes_answer_the_licence_errors()
    {
        // With headers for application 8000 and organization 1, each of the four routes is
        // expected to answer 404 LicenceNotFound to the same seat body.
        var licensed = await LicensedAsync("8000", "1");
        var unlicensed = await api.LoginAsync();
        var seat = new { activation_key = "A5-KEY", application_id = 8002, uuid = "A5-DEVICE", client_name = "A5", sys_license_service_id = 1 };
        foreach (var (method, route) in new[] { (HttpMethod.Post, "getallapplicenseclients"), (HttpMethod.Post, "addapplicenseclient"),
                     (HttpMethod.Put, "updateapplicenseclient"), (HttpMethod.Delete, "clearapplicenseclient") })
        {
            var (status, body) = await ApiHost.Try(licensed, method, $"/api/v1/AppLicenseClient/{route}", seat);
            Assert.Equal((404, "LicenceNotFound"), (status, (string)body!["error"]!));
        }
        // Without the licence filter, adding or clearing a seat fails instead with 400
        // LicenseServiceTokenNotFound.
        foreach (var (method, route) in new[] { (HttpMethod.Post, "addapplicenseclient"), (HttpMethod.Delete, "clearapplicenseclient") })
        {
            var (status, body) = await ApiHost.Try(unlicensed, method, $"/api/v1/AppLicenseClient/{route}", seat);
            Assert.Equal((400, "LicenseServiceTokenNotFound"), (status, (string)body!["error"]!));
        }
    }

    [Fact]
    public async Task A6_the_licence_cannot_be_activated_without_the_licence_server_and_none_is_stored()
    {
        var client = await LicensedAsync();
        var key = new { activation_key = "A6-KEY" };
        // Adding or updating the key fails for lack of a licence-service token, while reading or
        // deleting it finds no stored licence.
        foreach (var (method, route) in new[] { (HttpMethod.Post, "addapplicense"), (HttpMethod.Put, "updateapplicense") })
        {
            var (status, body) = await ApiHost.Try(client, method, $"/api/v1/AppLicense/{route}", key);
            Assert.Equal((400, "LicenseServiceTokenNotFound"), (status, (string)body!["error"]!));
        }
        foreach (var (method, route) in new[] { (HttpMethod.Get, "getapplicense"), (HttpMethod.Delete, "deleteapplicense") })
        {
            var (status, body) = await ApiHost.Try(client, method, $"/api/v1/AppLicense/{route}", key);
            Assert.Equal((404, "LicenceNotFound"), (status, (string)body!["error"]!));
        }
        // The detail route still succeeds, returning an empty list, which confirms that nothing
        // was stored.
        Assert.Empty((await ApiHost.Send(client, HttpMethod.Get, "/api/v1/AppLicense/getapplicense/detail"))["data"]!.AsArray());
    }

    [Fact]
    public async Task B2_the_licence_refresh_runs_in_the_api_and_the_api_keeps_serving()
    {
        // The refresh is a hosted service of the API host itself, and exactly one must be
        // registered.
        Assert.Single(api.Services.GetServices<IHostedService>().OfType<LicUpdateBackgroundService>());
        using (var scope = api.Services.CreateScope())
        {
            // Run directly in a scope, the refresh returns nothing to update, and the request
            // after it shows the API still answers.
            Assert.Empty(await scope.ServiceProvider.GetRequiredService<AppLicenseService>().UpdateAppLicensesAsync());
        }
        await ApiHost.Send(await api.LoginAsync(), HttpMethod.Get, "/api/v1/Application");
    }

    [Theory]
    [InlineData(null, "1", 403, "LicenceAppInvalid")]
    [InlineData("9999", "1", 403, "LicenceAppInvalid")]
    [InlineData("8000", null, 404, "LicenceNotFound")]
    public async Task The_licence_check_refuses_an_unknown_application_and_an_organization_without_a_licence(
        string? applicationId, string? organizationId, int status, string error)
    {
        var (actual, body) = await ApiHost.Try(await LicensedAsync(applicationId, organizationId), HttpMethod.Get, "/api/v1/Application");
        Assert.Equal((status, error), (actual, (string)body!["error"]!));
    }
}
