/*
 * Covers organization-level setup through the API: addresses, companies, config values,
 * currencies, languages, organizations and text data. It also covers the rules on who may write,
 * which organization sees a record, and which values are refused. Keys and names get a random
 * suffix from Unique, so repeated runs against the shared database do not collide. Id, Error and
 * Values read data.id, the error code, and one field of each listed item out of a response.
 */
using System.Text.Json.Nodes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Microsoft.Extensions.DependencyInjection;

// Jobs A1 (addresses, countries, provinces), A7 (companies), A8 (config values, lookup items), A9 (currencies),
// A17 (languages), A26 (organizations), A50 (text data); the rules they rest on: the central admin policy,
// records scoped to their organization, an indelible config, a text data key and value already taken.
[Collection("api")]
public class OrganizationTests(ApiHost api)
{
    private static string Unique(string name) => name + Guid.NewGuid().ToString("N")[..8];
    private static int Id(JsonNode json) => (int)json["data"]!["id"]!;
    /// <summary>
    /// Returns null when the body is null or carries no error field.
    /// </summary>
    private static string? Error(JsonNode? json) => (string?)json?["error"];
    private static IEnumerable<string> Values(JsonNode json, string field) => json["data"]!.AsArray().Select(x => (string)x![field]!);

    [Fact]
    public async Task A1_organization_and_user_addresses_are_added_updated_listed_and_deleted()
    {
        var admin = await api.LoginAsync();
        Assert.Contains("Türkiye", Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Address/country"), "name"));
        Assert.Contains("İSTANBUL", Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Address/province?countryId=1"), "name"));
        // An address saved for organization 1 then appears as that organization's address.
        var place = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Address/organization", new
            { name = "Merkez", country_id = 1, province_id = 34, district = "Kadikoy", general_address = "Bagdat cad. 10", organization_id = 1, phone_number = "02160000000" }));
        Assert.Equal(place, (int)(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Organization/1"))["data"]!["address"]!["id"]!);

        // The admin's user id is taken from the login response itself.
        var userId = (int)(await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login", new { user_name_or_mail = "admin", password = "admin" }))["data"]!["id"]!;
        var home = new { name = "Ev", country_id = 1, province_id = 6, district = "Cankaya", general_address = Unique("Ataturk blv "), user_id = userId, phone_number = "05000000000" };
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Address/user", home));
        // with copies the anonymous object changing only district, so the update resends every
        // other field as created.
        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Address/{id}", home with { district = "Etimesgut" });
        var mine = (await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Address/user/{userId}"))["data"]!.AsArray();
        Assert.Equal("Etimesgut", (string)mine.Single(a => (int)a!["id"]! == id)!["district"]!);

        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Address/{id}");
        // After the delete the id reads back with AddressNotFound.
        Assert.Equal("AddressNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Address/{id}")));
    }

    [Fact]
    public async Task A7_the_central_admin_adds_renames_and_deletes_a_company_that_a_branch_admin_may_only_read()
    {
        var name = Unique("central");
        // A user with role id 1 is made directly through UserService in a fresh scope to get a
        // login that may write companies. The plain admin login is the branch admin.
        using (var scope = api.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<UserService>().AddAsync(new UserCreateDto
                { Name = "Merkez", LastName = "Yonetici", UserName = name, Email = name + "@x.example", Password = "Secret123", RoleId = 1, Active = true }, 1);
        var central = await api.LoginAsync(name, "Secret123");
        var branch = await api.LoginAsync();

        var id = Id(await ApiHost.Send(central, HttpMethod.Post, "/api/v1/Company", new { name = Unique("Firma") }));
        await ApiHost.Send(central, HttpMethod.Put, $"/api/v1/Company/{id}", new { name = "Yeni Firma" });
        Assert.Equal("Yeni Firma", (string)(await ApiHost.Send(branch, HttpMethod.Get, $"/api/v1/Company/{id}"))["data"]!["name"]!);
        // The branch admin can read the company but is refused with 403 when creating one.
        Assert.Equal(403, (await ApiHost.Try(branch, HttpMethod.Post, "/api/v1/Company", new { name = Unique("Firma") })).Status);

        await ApiHost.Send(central, HttpMethod.Delete, $"/api/v1/Company/{id}");
        Assert.Equal("CompanyNotFound", Error(await ApiHost.Send(branch, HttpMethod.Get, $"/api/v1/Company/{id}")));
    }

    [Fact]
    public async Task A8_config_values_are_added_read_updated_and_deleted_per_application_and_organization()
    {
        var admin = await api.LoginAsync();
        var (key, orgKey) = (Unique("app."), Unique("org."));
        // One value is stored for application 8004 alone and one for organization 1. The update
        // changes only the value, which is then read back by key.
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Config", new { key, value = "1", application_id = 8004 }));
        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Config/organization", new { key = orgKey, value = "2", application_id = 8004, organization_ids = new[] { 1 } });

        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Config/{id}", new { key, value = "3" });
        Assert.Equal("3", (string)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Config/8004?key={key}"))["data"]!["value"]!);
        Assert.Contains(orgKey, Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Config/8004/organization/1"), "key"));
        Assert.Contains("OrderItemStatusEnum", Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Config/lookup-items"), "category"));

        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Config/{id}");
        Assert.Equal("DataNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Config/8004?key={key}")));
    }

    [Fact]
    public async Task A9_currencies_are_listed_whole_or_by_one_field()
    {
        var client = api.Client();
        Assert.Contains("TRY", Values(await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Currency"), "code"));
        var codes = (await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Currency?code=true"))["data"]!.AsArray();
        // With code=true each item carries only code and id. Keys are sorted so JSON property
        // order does not matter.
        Assert.All(codes, c => Assert.Equal(new[] { "code", "id" }, c!.AsObject().Select(p => p.Key).Order()));
    }

    [Fact]
    public async Task A17_languages_are_listed_without_a_login()
    {
        // Uses a client without a login.
        Assert.Contains("tr", Values(await ApiHost.Send(api.Client(), HttpMethod.Get, "/api/v1/Language"), "code"));
    }

    [Fact]
    public async Task A26_organizations_are_listed_read_and_updated_with_their_translation_languages()
    {
        var admin = await api.LoginAsync();
        Assert.Contains(1, (await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Organization?keyValue=true"))["data"]!.AsArray().Select(o => (int)o!["id"]!));
        var organization = (await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Organization/1"))["data"]!.AsObject();

        var info = Unique("Bilgi ");
        organization["info"] = info;
        // The whole organization object read above is sent back with new info and one translation
        // language id, so the PUT carries every other field as read.
        organization["language_for_translate_ids"] = new JsonArray(1);
        var updated = (await ApiHost.Send(admin, HttpMethod.Put, "/api/v1/Organization/1", organization))["data"]!;
        Assert.Equal(info, (string)updated["info"]!);
        // The PATCH sends back the current track_stocks value, so the setting other tests see
        // stays unchanged.
        await ApiHost.Send(admin, HttpMethod.Patch, "/api/v1/Organization/1", new { track_stocks = (bool)updated["track_stocks"]! });
        Assert.Contains("tr", Values(await ApiHost.Send(api.Client(), HttpMethod.Get, "/api/v1/Language?OrganizationId=1"), "code"));

        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        // A cashier is refused with 403 on the same patch.
        Assert.Equal(403, (await ApiHost.Try(cashier, HttpMethod.Patch, "/api/v1/Organization/1", new { track_stocks = true })).Status);
    }

    [Fact]
    public async Task A50_text_data_is_added_read_updated_and_listed_by_key()
    {
        var admin = await api.LoginAsync();
        var key = Unique("U_");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TextData", new { key, value = "Bir" }));
        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/TextData/{id}", new { key, value = "Iki", deleted = false });

        Assert.Equal("Iki", (string)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/TextData/{id}"))["data"]!["value"]!);
        var byKey = await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/TextData?key={key}");
        // The key query groups a key's values: one entry whose values hold only the updated text.
        Assert.Equal(new[] { "Iki" }, Assert.Single(byKey["data"]!.AsArray())!["values"]!.AsArray().Select(v => (string)v!));
        Assert.Contains(key, Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/TextData/all?details=true"), "key"));
    }

    [Fact]
    public async Task A_text_data_key_and_value_already_taken_is_refused()
    {
        var admin = await api.LoginAsync();
        var key = Unique("U_");
        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TextData", new { key, value = "Deger" });
        // The same key with a different value is accepted.
        var other = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TextData", new { key, value = "Baska" }));

        // A value differing from an existing one under the same key only in letter case is
        // refused, on create and on update alike.
        var (status, body) = await ApiHost.Try(admin, HttpMethod.Post, "/api/v1/TextData", new { key, value = "deger" });
        Assert.Equal((400, "KeyAlreadyExists"), (status, Error(body)));
        Assert.Equal("KeyAlreadyExists", Error((await ApiHost.Try(admin, HttpMethod.Put, $"/api/v1/TextData/{other}", new { key, value = "DEGER", deleted = false })).Body));
    }

    [Fact]
    public async Task A_record_of_one_organization_is_not_found_or_written_under_another()
    {
        var admin = await api.LoginAsync();
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TextData", new { key = Unique("U_"), value = "Bir" }));
        // A login for organization 2 does not find organization 1's record and gets 403 when
        // writing it.
        var elsewhere = await api.LoginAsync(organizationId: 2);

        Assert.Equal("TextDataNotFound", Error(await ApiHost.Send(elsewhere, HttpMethod.Get, $"/api/v1/TextData/{id}")));
        Assert.Equal(403, (await ApiHost.Try(elsewhere, HttpMethod.Put, $"/api/v1/TextData/{id}", new { key = "U_x", value = "Iki", deleted = false })).Status);
    }

    [Fact]
    public async Task An_indelible_config_value_cannot_be_deleted()
    {
        var admin = await api.LoginAsync();
        var key = Unique("sys.");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Config/user", new { key, value = "1", application_id = 8004, indelible = true, user_ids = new[] { 1 } }));

        var (status, body) = await ApiHost.Try(admin, HttpMethod.Delete, $"/api/v1/Config/{id}");
        // Deleting the indelible value answers 404 with ApplicationConfigIsIndelible, and the key
        // stays listed for user 1.
        Assert.Equal((404, "ApplicationConfigIsIndelible"), (status, Error(body)));
        Assert.Contains(key, Values(await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Config/8004/user/1"), "key"));
    }
}
