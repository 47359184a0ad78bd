/*
 * Integration tests that drive the user, login, logout and role endpoints of the shared API test
 * host over HTTP. Every response is read as JSON, with its payload under "data" and any failure
 * code under "error". NewUser builds request bodies, WithToken attaches a bearer token and the
 * organization header, and Id, Error and StatusAndError pull values out of the responses.
 * ApiHost.Send is used for steps the test builds on. ApiHost.Try returns the status, which refusal
 * tests check together with the error code.
 */
using System.Net.Http.Headers;
using System.Text.Json.Nodes;

// Jobs A18 (PIN login, refresh), A19 (log out), A40 (roles), A51 (users), A52 (employees), A53 (couriers),
// A54 (caller customers, customer self sign-up); the rules they rest on: wrong password or PIN, stale refresh
// stamp, policy role and authority claim, managed organizations, unique user names, required fields.
[Collection("api")]
public class UserTests(ApiHost api)
{
    private const string User = "/api/v1/User";
    /// <summary>
    /// Appends the first 8 hex digits of a fresh Guid in "N" format, so "usr" becomes something
    /// like "usr3f9a1c07". Tests sharing the "api" host and database therefore never hit the
    /// unique-name rule by accident.
    /// </summary>
    private static string Unique(string name) => name + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Reads data.id from a response; if "data" is missing, the indexer runs on null and throws
    /// instead of returning an id.
    /// </summary>
    private static int Id(JsonNode json) => (int)json["data"]!["id"]!;
    /// <summary>
    /// Gives null both for a null body and for a body without "error", so a successful call
    /// compares as null.
    /// </summary>
    private static string? Error(JsonNode? json) => (string?)json?["error"];

    /// <summary>
    /// role_id 4 is read back as "Cashier" in A51, and 5 is the role the tests give employees. A
    /// later LoginAsync or PIN login uses the default password or pin 2468. The email is built from
    /// the user name, so it stays distinct per user.
    /// </summary>
    private static object NewUser(string userName, int roleId, string password = "Secret123") => new
    {
        name = "Deneme", last_name = "Kullanici", user_name = userName, email = userName + "@x.example",
        phone_number = "05550000000", password, pin = 2468, role_id = roleId, active = true
    };

    /// <summary>
    /// token names the field of the login's data to send: "token" for the access token or
    /// "refresh_token" for the refresh endpoint. The same client is changed and returned. Every
    /// caller passes a fresh api.Client(), because Add appends another OrganizationId value rather
    /// than replacing one.
    /// </summary>
    private static HttpClient WithToken(HttpClient client, JsonNode login, string token = "token")
    {
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)login["data"]![token]!);
        // Requests are scoped to organization 1, the one the tests read and manage; the
        // foreign-organization check logs in to 2 instead.
        client.DefaultRequestHeaders.Add("OrganizationId", "1");
        return client;
    }

    [Fact]
    public async Task A18_pin_login_and_refresh_give_working_tokens_and_refresh_ends_the_old_token()
    {
        var pin = await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login/pin", new { user_name = "kasiyer", pin = "1234" });
        var cashier = WithToken(api.Client(), pin);
        // The new access token is proved by reading the cashier's own record, with the id taken
        // from the PIN login's data.
        await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/{(int)pin["data"]!["id"]!}");

        // Refresh sends the refresh token as bearer with an empty body; the new login data carries
        // the role name.
        var refreshed = await ApiHost.Send(WithToken(api.Client(), pin, "refresh_token"), HttpMethod.Post, "/api/v1/Login/refresh", new { });
        Assert.Equal("Cashier", (string)refreshed["data"]!["role"]!);
        await ApiHost.Send(WithToken(api.Client(), refreshed), HttpMethod.Get, User);
        // Once refreshed, the first access token gets 401, so a refresh ends the session it came
        // from.
        Assert.Equal(401, (await ApiHost.Try(cashier, HttpMethod.Get, User)).Status);
    }

    [Fact]
    public async Task A19_logout_ends_this_session_or_all_sessions()
    {
        var name = Unique("out");
        await ApiHost.Send(await api.LoginAsync(), HttpMethod.Post, User, NewUser(name, 4));
        // Three separate logins of one fresh cashier give three independent sessions.
        var (first, second, third) = (await api.LoginAsync(name, "Secret123"), await api.LoginAsync(name, "Secret123"), await api.LoginAsync(name, "Secret123"));

        await ApiHost.Send(first, HttpMethod.Post, "/api/v1/Logout");
        Assert.Equal(401, (await ApiHost.Try(first, HttpMethod.Get, User)).Status);
        await ApiHost.Send(second, HttpMethod.Get, User);
        // AllClient=true from the second session also ends the third, which never logged out
        // itself.
        await ApiHost.Send(second, HttpMethod.Post, "/api/v1/Logout?AllClient=true");
        Assert.Equal(401, (await ApiHost.Try(third, HttpMethod.Get, User)).Status);
    }

    [Fact]
    public async Task A40_roles_are_listed_by_group()
    {
        var roles = await ApiHost.Send(await api.LoginAsync(), HttpMethod.Get, "/api/v1/Role?employee=true");
        // Sorted, because only the set of employee roles is asserted, not the order the server
        // returns them in.
        Assert.Equal(new[] { "Cashier", "Waiter" }, roles["data"]!.AsArray().Select(r => (string)r!["name"]!).Order());
    }

    [Fact]
    public async Task A51_a_user_is_added_read_updated_given_a_new_password_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("usr");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, User, NewUser(name, 4)));

        // The update leaves out password, pin and role_id; the read below shows the role is still
        // Cashier.
        await ApiHost.Send(admin, HttpMethod.Put, $"{User}/{id}", new { name = "Yeni", last_name = "Soyad", user_name = name, email = name + "@x.example" });
        var user = (await ApiHost.Send(admin, HttpMethod.Get, $"{User}/{id}"))["data"]!;
        Assert.Equal(("Yeni", "Cashier"), ((string)user["name"]!, (string)user["roles"]!["name"]!));
        // The admin sets a new password without the old one; a login with it must then succeed.
        await ApiHost.Send(admin, HttpMethod.Patch, $"{User}/{id}/change-password", new { new_password = "Another99" });
        await api.LoginAsync(name, "Another99");

        await ApiHost.Send(admin, HttpMethod.Delete, $"{User}/{id}");
        Assert.Equal("UserNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"{User}/{id}")));
    }

    [Fact]
    public async Task A52_an_employee_is_added_with_a_detail_record_that_is_updated()
    {
        var admin = await api.LoginAsync();
        var name = Unique("grs");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, $"{User}/employee", NewUser(name, 5)));
        // The waiter detail record has its own id, separate from the user id, and that id is what
        // the detail update takes.
        var detail = Id(await ApiHost.Send(admin, HttpMethod.Get, $"{User}/waiter/{id}/detail"));

        var updated = await ApiHost.Send(admin, HttpMethod.Put, $"{User}/waiter/detail/{detail}", new { order_delete = true, order_print = true });
        Assert.True((bool)updated["data"]!["order_delete"]!);
        await ApiHost.Send(admin, HttpMethod.Put, $"{User}/employee/{id}", new { name = "Garson", last_name = "Iki", user_name = name + "b", email = name + "@x.example", active = true });
        // A PIN login under the renamed user name, with pin 2468 from NewUser, shows that the
        // rename took and the pin was kept.
        await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login/pin", new { user_name = name + "b", pin = "2468" });
    }

    [Fact]
    public async Task A53_a_courier_is_added_renamed_and_paid_with_a_cash_log()
    {
        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        var name = Unique("kry");
        var id = Id(await ApiHost.Send(cashier, HttpMethod.Post, $"{User}/courier", new { name = "Kurye", last_name = "Bir", user_name = name, pin = 1357, active = true }));
        // The cashier adds the courier, but the update is made by the admin.
        await ApiHost.Send(await api.LoginAsync(), HttpMethod.Put, $"{User}/courier/{id}", new { name = "Kurye", last_name = "Iki", user_name = name, active = true });

        // A payment of 50 with pay true must show up as detail.received_payment and as exactly one
        // log row of 50.
        await ApiHost.Send(cashier, HttpMethod.Patch, $"{User}/courier/{id}/payment", new { received_payment = 50, pay = true });
        var courier = (await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/courier/{id}"))["data"]!;
        Assert.Equal(("Iki", 50m), ((string)courier["last_name"]!, (decimal)courier["detail"]!["received_payment"]!));
        var log = await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/courier/{id}/log");
        Assert.Equal(50m, (decimal)Assert.Single(log["data"]!.AsArray())!["payment_amount"]!);
        await ApiHost.Send(await api.LoginAsync(), HttpMethod.Put, $"{User}/courier/{id}", new { name = "Kurye", last_name = "Iki", user_name = name, active = false });
        Assert.False((bool)(await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/courier/{id}"))["data"]!["active"]!);
    }

    [Fact]
    public async Task A54_a_caller_customer_is_added_found_by_phone_and_updated()
    {
        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        // Next's upper bound is exclusive, so each number is 4 + 7 digits. The different prefixes
        // mean the new phone can never equal the old one.
        var (phone, newPhone) = ("0532" + Random.Shared.Next(1000000, 9999999), "0533" + Random.Shared.Next(1000000, 9999999));
        var id = Id(await ApiHost.Send(cashier, HttpMethod.Post, $"{User}/callercustomer", new
        {
            name = "Arayan", last_name = "Musteri", phone_number = phone,
            address = new { name = "Ev", country_id = 1, province_id = 34, district = "Kadikoy", general_address = "Moda cad. 1" }
        }));
        var found = await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/callercustomer/findbyphone/{phone}");
        Assert.Equal(id, (int)Assert.Single(found["data"]!.AsArray())!["id"]!);

        // The update sends no address; the one created with the customer must still be found under
        // the new phone.
        await ApiHost.Send(cashier, HttpMethod.Put, $"{User}/callercustomer/{id}", new { name = "Arayan", last_name = "Musteri", phone_number = newPhone });
        found = await ApiHost.Send(cashier, HttpMethod.Get, $"{User}/callercustomer/findbyphone/{newPhone}");
        Assert.Equal("Kadikoy", (string)Assert.Single(found["data"]!.AsArray())!["addresses"]![0]!["district"]!);
    }

    [Fact]
    public async Task A54_a_customer_signs_up_without_a_login_then_logs_in_and_out()
    {
        var anonymous = api.Client();
        // Sign-up carries no bearer token, only the organization header.
        anonymous.DefaultRequestHeaders.Add("OrganizationId", "1");
        var name = Unique("cus");
        await ApiHost.Send(anonymous, HttpMethod.Post, $"{User}/register", new { name = "Self", last_name = "Kayit", user_name = name, email = name + "@x.example", password = "Secret123!" });

        var customer = await api.LoginAsync(name, "Secret123!");
        await ApiHost.Send(customer, HttpMethod.Post, "/api/v1/Logout");
    }

    [Theory]
    [InlineData("/api/v1/Login", "admin", "wrong")]
    [InlineData("/api/v1/Login/pin", "garson", "9999")]
    public async Task A_wrong_password_or_pin_is_refused(string url, string userName, string secret)
    {
        // One body carries the field names of both endpoints, so each theory row uses it
        // unchanged; the secret is sent as a string even for the PIN.
        var (status, body) = await ApiHost.Try(api.Client(), HttpMethod.Post, url, new { user_name_or_mail = userName, user_name = userName, password = secret, pin = secret });
        Assert.Equal((400, "PasswordIsIncorrect"), (status, Error(body)));
    }

    [Fact]
    public async Task A_refresh_token_whose_stamp_was_replaced_is_refused()
    {
        var login = await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login", new { user_name_or_mail = "garson", password = "garson" });
        var refresh = WithToken(api.Client(), login, "refresh_token");
        await ApiHost.Send(refresh, HttpMethod.Post, "/api/v1/Login/refresh", new { });

        // The same refresh token is used a second time; the first refresh replaced its stamp, so
        // this one is refused with 401.
        var (status, body) = await ApiHost.Try(refresh, HttpMethod.Post, "/api/v1/Login/refresh", new { });
        Assert.Equal((401, "SecurityStampNotFound"), (status, Error(body)));
    }

    [Fact]
    public async Task A_role_outside_the_policy_a_user_without_the_claim_and_a_foreign_organization_are_refused()
    {
        var waiter = await api.LoginAsync("garson", "garson");
        // A waiter is outside the role policy for adding employees.
        Assert.Equal((403, "AuthorizationError"), await StatusAndError(waiter, HttpMethod.Post, $"{User}/employee", NewUser(Unique("x"), 5)));

        var admin = await api.LoginAsync();
        var name = Unique("csh");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, User, NewUser(name, 4)));
        // The fresh cashier can first read organization 1, which establishes the baseline.
        await ApiHost.Send(await api.LoginAsync(name, "Secret123"), HttpMethod.Get, "/api/v1/Organization/1");
        await ApiHost.Send(admin, HttpMethod.Put, $"{User}/{id}/authority", new[] { new { id = 1, status = false } });
        // After authority 1 is set to false, a login taken after the change gets 403 on the same
        // read.
        Assert.Equal((403, "AuthorizationError"), await StatusAndError(await api.LoginAsync(name, "Secret123"), HttpMethod.Get, "/api/v1/Organization/1"));

        var elsewhere = await api.LoginAsync(organizationId: 2);
        // A login to organization 2 is refused when adding a courier while sending organization 1.
        Assert.Equal(403, (await ApiHost.Try(elsewhere, HttpMethod.Post, $"{User}/courier", new { name = "Kurye", last_name = "X", user_name = Unique("k"), pin = 1357, active = true })).Status);
    }

    [Fact]
    public async Task A_user_name_already_taken_is_refused_on_add_and_on_update()
    {
        var admin = await api.LoginAsync();
        var name = Unique("dup");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, User, NewUser(name, 4)));

        // The upper-cased copy is refused, so the name check ignores case, even across different
        // roles.
        Assert.Equal((400, "NameAlreadyExists"), await StatusAndError(admin, HttpMethod.Post, User, NewUser(name.ToUpperInvariant(), 5)));
        Assert.Equal((400, "NameAlreadyExists"), await StatusAndError(admin, HttpMethod.Post, $"{User}/courier", new { name = "Kurye", last_name = "X", user_name = name, pin = 1357, active = true }));
        // Renaming to the seeded "garson" is refused on update as well.
        Assert.Equal((400, "NameAlreadyExists"), await StatusAndError(admin, HttpMethod.Put, $"{User}/{id}", new { name = "Ad", last_name = "Soyad", user_name = "garson", email = name + "@x.example" }));
    }

    [Theory]
    [InlineData(User, "admin")]
    [InlineData(User + "/callercustomer", "kasiyer")]
    [InlineData(User + "/courier", "kasiyer")]
    public async Task An_empty_required_field_is_refused_by_the_validator(string url, string userName)
    {
        // Each seeded account has a password equal to its user name.
        var client = await api.LoginAsync(userName, userName);
        // One body fits all three endpoints, with name, last_name and phone_number left empty.
        var body = new { name = "", last_name = "", user_name = Unique("e"), phone_number = "", password = "Secret123", pin = 1357, role_id = 4 };
        Assert.Equal((422, "DataValidationFailed"), await StatusAndError(client, HttpMethod.Post, url, body));
    }

    [Fact]
    public async Task An_admin_cannot_delete_itself_or_a_user_of_its_own_rank_or_higher()
    {
        var admin = await api.LoginAsync();
        // The admin's own id comes from a raw login, because LoginAsync returns only a client.
        var adminId = (int)(await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login", new { user_name_or_mail = "admin", password = "admin" }))["data"]!["id"]!;
        // A user with role_id 2 that manages organization 1; deleting it is refused just like
        // deleting oneself.
        var peer = Id(await ApiHost.Send(admin, HttpMethod.Post, User, new
        {
            name = "Sube", last_name = "Yonetici", user_name = Unique("adm"), email = "b@x.example", phone_number = "0555",
            password = "Secret123", role_id = 2, active = true, manage_organization_ids = new[] { 1 }
        }));

        Assert.Equal(403, (await ApiHost.Try(admin, HttpMethod.Delete, $"{User}/{adminId}")).Status);
        Assert.Equal(403, (await ApiHost.Try(admin, HttpMethod.Delete, $"{User}/{peer}")).Status);
    }

    [Fact]
    public async Task An_admin_cannot_add_a_user_or_give_a_role_ranking_above_its_own()
    {
        var admin = await api.LoginAsync();
        // Role 1 is refused both when adding a user and when changing an existing cashier's role.
        Assert.Equal(403, (await ApiHost.Try(admin, HttpMethod.Post, User, NewUser(Unique("ust"), 1))).Status);
        var cashier = Id(await ApiHost.Send(admin, HttpMethod.Post, User, NewUser(Unique("ksy"), 4)));
        Assert.Equal(403, (await ApiHost.Try(admin, HttpMethod.Patch, $"{User}/{cashier}/role", new { role_id = 1, manage_organization_ids = new[] { 1 } })).Status);
    }

    /// <summary>
    /// Pairs the status with the error code, so each refusal is checked in a single tuple
    /// assertion.
    /// </summary>
    private static async Task<(int, string?)> StatusAndError(HttpClient client, HttpMethod method, string url, object? body = null)
    {
        var (status, json) = await ApiHost.Try(client, method, url, body);
        return (status, Error(json));
    }
}
