using System.Net.Http.Headers;

// Job P1/A18: the API starts on the migrated, seeded database; the seeded user logs in and the token opens an
// authorized route; a licensed route without a licence is refused with the product's licence error.
[Collection("api")]
public class LoginTests(ApiHost api)
{
    [Fact]
    public async Task The_seeded_admin_logs_in_and_the_token_opens_an_authorized_route()
    {
        var client = await api.LoginAsync();
        var roles = await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Role");
        Assert.Contains(roles["data"]!.AsArray(), r => (string)r!["name"]! == "Cashier");

        client.DefaultRequestHeaders.Authorization = null;
        Assert.Equal(401, (await ApiHost.Try(client, HttpMethod.Get, "/api/v1/Role")).Status);
    }

    [Fact]
    public async Task A_licensed_route_without_a_licence_is_refused()
    {
        var token = (await api.LoginAsync()).DefaultRequestHeaders.Authorization;
        var client = api.LicensedClient();
        client.DefaultRequestHeaders.Authorization = token;
        client.DefaultRequestHeaders.Add("OrganizationId", "1");
        client.DefaultRequestHeaders.Add("X-Licence-ApplicationId", "8000");
        client.DefaultRequestHeaders.Add("X-Licence-OrganizationId", "1");

        var (status, body) = await ApiHost.Try(client, HttpMethod.Get, "/api/v1/Menu");

        Assert.Equal(404, status);
        Assert.Equal("LicenceNotFound", (string)body!["error"]!);
    }
}
