using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bellavex.Restaurant.API;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// The API's own Program/Startup on a fresh stand-in database that the migrator's code (ApplicationInitializer) has
// migrated and seeded. Clients from Client() run without the global licence filter, which the test takes out itself;
// LicensedClient() keeps it, as the product does.
public sealed class ApiHost : IAsyncLifetime
{
    public static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };
    private readonly string _database = Path.Combine(Directory.CreateTempSubdirectory().FullName, "BellavexRestaurant");
    private WebApplicationFactory<Startup> _licensed = null!;
    private WebApplicationFactory<Startup> _unlicensed = null!;

    public async Task InitializeAsync()
    {
        _licensed = new WebApplicationFactory<Startup>().WithWebHostBuilder(b => b.ConfigureAppConfiguration(c =>
            c.AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:MSSQL"] = $"Server=.;Database={_database};Trusted_Connection=True" })));
        _unlicensed = _licensed.WithWebHostBuilder(b => b.ConfigureTestServices(s =>
            s.Configure<MvcOptions>(o =>
            {
                foreach (var filter in o.Filters.Where(f => f is RequiresLicenceAttribute).ToList()) o.Filters.Remove(filter);
            })));
        using var scope = _unlicensed.Services.CreateScope();
        await ActivatorUtilities.CreateInstance<ApplicationInitializer>(scope.ServiceProvider).StartAsync();
    }

    public Task DisposeAsync()
    {
        _unlicensed.Dispose();
        _licensed.Dispose();
        return Task.CompletedTask;
    }

    public IServiceProvider Services => _unlicensed.Services;

    public HttpClient LicensedClient() => _licensed.CreateClient();

    public HttpClient Client() => _unlicensed.CreateClient();

    /// <summary>A client of a second host on the same database with extra settings (e.g. AppConfig:WebHooks:Urls:0).</summary>
    public HttpClient ClientWith(params (string Key, string Value)[] settings) =>
        _unlicensed.WithWebHostBuilder(b => b.ConfigureAppConfiguration(c =>
            c.AddInMemoryCollection(settings.Select(s => new KeyValuePair<string, string?>(s.Key, s.Value))))).CreateClient();

    /// <summary>A client logged in with the seeded user, sending the organization header the routes read.</summary>
    public async Task<HttpClient> LoginAsync(string userName = "admin", string password = "admin", int organizationId = 1)
    {
        var client = Client();
        var login = await Send(client, HttpMethod.Post, "/api/v1/Login", new { user_name_or_mail = userName, password });
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)login["data"]!["token"]!);
        client.DefaultRequestHeaders.Add("OrganizationId", organizationId.ToString());
        return client;
    }

    private Task<(HttpClient Central, int Organization)>? _other;

    /// <summary>A second organization (added once) and a client of a central admin, who manages every organization,
    /// sending its header: what that client adds belongs to the second organization.</summary>
    public Task<(HttpClient Central, int Organization)> OtherOrganizationAsync() => _other ??= AddOtherOrganizationAsync();

    private async Task<(HttpClient, int)> AddOtherOrganizationAsync()
    {
        var name = "central" + Guid.NewGuid().ToString("N")[..8];
        using var scope = Services.CreateScope();
        var organization = (await scope.ServiceProvider.GetRequiredService<OrganizationService>().AddAsync(new OrganizationCreateDto
            { Name = "Ikinci Sube", CompanyId = 1, DefaultLanguageId = 1, DefaultCurrencyUnitId = 1 })).Data.Id;
        await scope.ServiceProvider.GetRequiredService<UserService>().AddAsync(new UserCreateDto
            { Name = "Merkez", LastName = "Yonetici", UserName = name, Email = name + "@x.example", Password = "Secret123", RoleId = 1, Active = true }, 1);
        return (await LoginAsync(name, "Secret123", organization), organization);
    }

    /// <summary>Sends a request and returns its JSON body; fails the test unless the status is 2xx.</summary>
    public static async Task<JsonNode> Send(HttpClient client, HttpMethod method, string url, object? body = null)
    {
        var (status, json) = await Try(client, method, url, body);
        Assert.True(status < 300, $"{method} {url}: {status} {json}");
        return json!;
    }

    /// <summary>Sends a request and returns its status and JSON body (null when empty).</summary>
    public static async Task<(int Status, JsonNode? Body)> Try(HttpClient client, HttpMethod method, string url, object? body = null)
    {
        using var request = new HttpRequestMessage(method, url);
        if (body is not null) request.Content = JsonContent.Create(body, body.GetType(), options: Json);
        using var response = await client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        return ((int)response.StatusCode, string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text));
    }
}

[CollectionDefinition("api")]
public sealed class ApiCollection : ICollectionFixture<ApiHost>;
