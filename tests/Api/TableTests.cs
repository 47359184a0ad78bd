/*
 * Runs table groups, tables and kitchen monitors through their create, list, update,
 * display-order, status and delete routes, using random name suffixes so that runs do not collide
 * in the shared database. Tables are made inside a fresh group so that listing by group id returns
 * only this test's rows. The tests also check role checks on table group writes, refusal of
 * duplicate names, soft deletion and restoring of monitors, and the error codes returned once a
 * row is gone.
 */
using System.Text.Json.Nodes;

// Jobs A47 (table groups), A46 (tables, single and bulk, display order), A24 (kitchen monitors): each managed
// through its routes; names are unique, and a deleted row is no longer found.
[Collection("api")]
public class TableTests(ApiHost api)
{
    private static readonly HttpMethod Patch = HttpMethod.Patch;
    /// <summary>
    /// Appends the first eight hex digits of a new GUID; the "N" format has no hyphens, so the
    /// result is lowercase letters and digits only.
    /// </summary>
    private static string Unique(string name) => name + Guid.NewGuid().ToString("N")[..8];
    private static int Id(JsonNode json) => (int)json["data"]!["id"]!;
    /// <summary>
    /// Returns null when the body is absent or has no "error" field.
    /// </summary>
    private static string? Error(JsonNode? json) => (string?)json?["error"];

    [Fact]
    public async Task A47_table_groups_are_created_listed_renamed_ordered_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Bahçe");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TableGroup", new { name, active = true }));

        // keyValue=true asks for the short key/value form of the list; the unique name makes
        // exactly one match.
        var list = await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/TableGroup?keyValue=true&search=" + name);
        Assert.Equal(id, (int)Assert.Single(list["data"]!.AsArray())!["id"]!);
        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/TableGroup/{id}", new { name = name + "2", active = true });
        await ApiHost.Send(admin, Patch, "/api/v1/TableGroup/order-display", new { items = new[] { new { item_id = id, order_display = 7 } } });
        await ApiHost.Send(admin, Patch, $"/api/v1/TableGroup/{id}", new { active = false });
        var group = (await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/TableGroup/{id}"))["data"]!;
        // A single read confirms that the rename, the display order of 7 set through the bulk
        // order-display route and the active flag from the partial PATCH were all kept.
        Assert.Equal((name + "2", 7, false), ((string)group["name"]!, (int)group["display_order"]!, (bool)group["active"]!));

        // Only an admin changes table groups.
        var waiter = await api.LoginAsync("garson", "garson");
        // A waiter login is refused with 403 while an anonymous client gets 401, which separates
        // missing rights from a missing login.
        Assert.Equal(403, (await ApiHost.Try(waiter, HttpMethod.Post, "/api/v1/TableGroup", new { name = Unique("Teras"), active = true })).Status);
        Assert.Equal(403, (await ApiHost.Try(waiter, HttpMethod.Delete, $"/api/v1/TableGroup/{id}")).Status);
        Assert.Equal(401, (await ApiHost.Try(api.Client(), HttpMethod.Delete, $"/api/v1/TableGroup/{id}")).Status);

        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/TableGroup/{id}");
        // Only after the delete does the single read return the DataNotFound error.
        Assert.Equal("DataNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/TableGroup/{id}")));
    }

    [Fact]
    public async Task A46_tables_are_created_singly_and_in_bulk_updated_ordered_and_deleted()
    {
        var admin = await api.LoginAsync();
        var group = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TableGroup", new { name = Unique("Salon"), active = true }));
        // The M1, M2 and M3 prefixes make the three names sort in creation order, which the list
        // comparison below depends on.
        var (one, two, three) = (Unique("M1"), Unique("M2"), Unique("M3"));
        var first = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Table", new { name = one, chair_count = 4, table_group_id = group, active = true }));
        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Table/multiple", new { tables = new[] {
            new { name = two, chair_count = 2, table_group_id = group, active = true },
            new { name = three, chair_count = 6, table_group_id = group, active = true } } });

        var tables = (await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Table?tableGroupId={group}"))["data"]!.AsArray();
        // The single create and the two tables from the bulk route all come back under the group;
        // sorting the names removes any dependence on server order.
        Assert.Equal(new[] { one, two, three }, tables.Select(t => (string)t!["name"]!).Order());
        // Ids are keyed by the original names, so the lookups still work after the first table is
        // renamed.
        var ids = tables.ToDictionary(t => (string)t!["name"]!, t => (int)t!["id"]!);
        var updated = await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Table/{first}", new { name = one + "b", chair_count = 8, table_group_id = group, active = true });
        // A table with no order is expected to report the status text "Boş".
        Assert.Equal((one + "b", 8, "Boş"), ((string)updated["data"]!["name"]!, (int)updated["data"]!["chair_count"]!, (string)updated["data"]!["status"]!["status"]!));
        await ApiHost.Send(admin, Patch, "/api/v1/Table/order-display", new { items = new[] { new { item_id = ids[three], order_display = 1 } } });
        Assert.Equal(1, (int)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Table/{ids[three]}"))["data"]!["display_order"]!);

        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Table/{first}");
        await ApiHost.Send(admin, HttpMethod.Delete, "/api/v1/Table/multiple", new { table_ids = new[] { ids[two], ids[three] } });
        // Once all three tables are deleted, listing the group returns the TableNotFound error
        // rather than an empty list.
        Assert.Equal("TableNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Table?tableGroupId={group}")));
    }

    [Fact]
    public async Task Names_already_taken_are_refused_for_tables_batches_and_groups()
    {
        var admin = await api.LoginAsync();
        var (groupName, tableName) = (Unique("G"), Unique("T"));
        var group = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TableGroup", new { name = groupName, active = true }));
        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Table", new { name = tableName, chair_count = 2, table_group_id = group, active = true });

        var again = await ApiHost.Try(admin, HttpMethod.Post, "/api/v1/Table", new { name = tableName, chair_count = 2, table_group_id = group, active = true });
        // Neither batch name equals the existing one, but the second is the first upper-cased, so
        // the batch is refused for a clash inside itself when names are compared without regard to
        // case.
        var batch = await ApiHost.Try(admin, HttpMethod.Post, "/api/v1/Table/multiple", new { tables = new[] {
            new { name = tableName + "x", chair_count = 2, table_group_id = group, active = true },
            new { name = tableName.ToUpperInvariant() + "X", chair_count = 2, table_group_id = group, active = true } } });
        var groupAgain = await ApiHost.Try(admin, HttpMethod.Post, "/api/v1/TableGroup", new { name = groupName, active = true });

        Assert.Equal((400, "NameAlreadyExists"), (again.Status, Error(again.Body)));
        Assert.Equal((400, "NameAlreadyExists"), (batch.Status, Error(batch.Body)));
        // Groups report a duplicate with their own error code, TableGroupNameConflict, instead of
        // NameAlreadyExists.
        Assert.Equal((400, "TableGroupNameConflict"), (groupAgain.Status, Error(groupAgain.Body)));
    }

    [Fact]
    public async Task A24_monitors_are_created_listed_renamed_restored_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Ekran");
        var id = Id(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Monitor", new { name, kitchen_ids = Array.Empty<int>() }));

        var list = await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Monitor?keyValue=true&search=" + name);
        Assert.Equal(id, (int)Assert.Single(list["data"]!.AsArray())!["id"]!);
        var renamed = await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Monitor/{id}", new { name = name + "2", active = true });
        Assert.Equal(name + "2", (string)renamed["data"]!["name"]!);
        // PATCH with deleted=true is a soft delete: the monitor is still listed when deleted=true
        // is asked for, and PATCH false brings it back.
        await ApiHost.Send(admin, Patch, $"/api/v1/Monitor/{id}", new { deleted = true });
        Assert.Single((await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Monitor?deleted=true&search={name}"))["data"]!.AsArray());
        await ApiHost.Send(admin, Patch, $"/api/v1/Monitor/{id}", new { deleted = false });
        // The summary form of the read still carries the name given by the earlier rename.
        Assert.Equal(name + "2", (string)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Monitor/{id}?summary=true"))["data"]!["name"]!);

        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Monitor/{id}");
        Assert.Equal("MonitorNotFound", Error(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Monitor/{id}")));
        // An empty name fails validation with 422 rather than the 400 used for business errors.
        Assert.Equal(422, (await ApiHost.Try(admin, HttpMethod.Post, "/api/v1/Monitor", new { name = "" })).Status);
    }
}
