/*
 * Drives the catalogue routes end to end through the shared ApiHost, one database for the whole
 * collection, so every test makes its own records under names made unique by Unique and never
 * depends on another test's data. Most tests log in as the seeded admin, add records with IdAsync,
 * then read, put, patch, reorder and delete them, checking the "data" member of each reply.
 * Refusals are checked through ApiHost.Try or ErrorAsync, which return the status and the "error"
 * code instead of failing on a non-2xx reply. Tests that need a second organization share the one
 * OtherOrganizationAsync adds the first time it is asked.
 */
using System.Text.Json.Nodes;

// Jobs A12 features, A13 feature groups, A21 measure units, A22 menus, A23 menu groups, A36 products, A39 report groups,
// A41 servings, A44 serving types, A48 takeaway areas, A49 tax definitions: each run over the real routes, then the rules
// they rest on (names that already exist, a menu group with sub groups, the default serving, system-defined records).
[Collection("api")]
public class CatalogueTests(ApiHost api)
{
    /// <summary>
    /// Shorthands so that each call names its HTTP verb briefly; HttpMethod's static properties are
    /// reused, not copied.
    /// </summary>
    private static readonly HttpMethod Get = HttpMethod.Get, Post = HttpMethod.Post, Put = HttpMethod.Put, Patch = HttpMethod.Patch,
        Delete = HttpMethod.Delete;

    /// <summary>
    /// The prefix, a space and the first 8 hex digits of a new GUID, e.g. "Menu 3f2a9c1b". Names
    /// must not repeat across tests on the shared database, since several routes refuse a name that
    /// already exists.
    /// </summary>
    internal static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Posts the body and returns data.id. Send asserts a 2xx status, so a refused add fails the
    /// test here; the int cast throws when the reply has no numeric id.
    /// </summary>
    internal static async Task<int> IdAsync(HttpClient client, string url, object body) =>
        (int)(await ApiHost.Send(client, Post, url, body))["data"]!["id"]!;

    /// <summary>
    /// Gets the URL and returns its "data" member, which must be a JSON array or AsArray throws;
    /// Send has already failed the test on a non-2xx status.
    /// </summary>
    private static async Task<JsonArray> ListAsync(HttpClient client, string url) => (await ApiHost.Send(client, Get, url))["data"]!.AsArray();

    /// <summary>
    /// Uses Try rather than Send, so a refused request does not fail the test. Gives the "error"
    /// string, or null when the body is empty or has no error member; the status is not checked, so
    /// callers that care about it call Try themselves.
    /// </summary>
    private static async Task<string?> ErrorAsync(HttpClient client, HttpMethod method, string url, object? body = null) =>
        (string?)(await ApiHost.Try(client, method, url, body)).Body?["error"];

    /// <summary>A product of the seeded tax, report group and unit with its default serving, sent without the optional
    /// id lists, as a client that has none to give.</summary>
    internal static async Task<(int Product, int Serving)> AddProductAsync(HttpClient client, string name, decimal price = 40m)
    {
        // Takes the first serving type marked system_defined; the bool cast throws on any entry
        // before it that lacks that member, and First throws when none is marked.
        var servingType = (int)(await ListAsync(client, "/api/v1/ServingType")).First(t => (bool)t!["system_defined"]!)!["id"]!;
        // Each lookup takes the first entry of its list, so the seeded data must hold at least one
        // tax definition, one live report group and one measure unit. The anonymous properties are
        // already snake_case, which ApiHost.Json keeps.
        var product = (await ApiHost.Send(client, Post, "/api/v1/Product", new
        {
            name, active = true, tax_definition_id = (int)(await ListAsync(client, "/api/v1/TaxDefinition"))[0]!["id"]!,
            report_group_id = (int)(await ListAsync(client, "/api/v1/ReportGroup?deleted=false"))[0]!["id"]!,
            stock_measure_unit_id = (int)(await ListAsync(client, "/api/v1/MeasureUnit"))[0]!["id"]!,
            default_serving = new { serving_type_id = servingType, value = 1m, price }
        }))["data"]!;
        // The add reply carries the product with its servings; the first one is the default
        // serving the body created, and its id is returned with the product's.
        return ((int)product["id"]!, (int)product["servings"]![0]!["id"]!);
    }

    [Fact]
    public async Task A22_menus_are_added_read_updated_patched_and_deleted()
    {
        // Every LoginAsync gives a new client holding the admin's bearer token and the
        // OrganizationId header 1, so tests do not share header state.
        var admin = await api.LoginAsync();
        var name = Unique("Menu");

        // @default is C#'s escape for the keyword; it is sent as the JSON member "default".
        var id = await IdAsync(admin, "/api/v1/Menu", new { name, active = true, @default = false });
        Assert.Contains(await ListAsync(admin, "/api/v1/Menu?search=" + Uri.EscapeDataString(name)), m => (int)m!["id"]! == id);
        // PUT sends the whole record with language_id, while the PATCH below sends only the member
        // to change and leaves the name as the PUT set it.
        var updated = await ApiHost.Send(admin, Put, $"/api/v1/Menu/{id}", new { name = name + "2", language_id = 1, active = true, @default = false });
        Assert.Equal(name + "2", (string)updated["data"]!["name"]!);
        await ApiHost.Send(admin, Patch, $"/api/v1/Menu/{id}", new { active = false });
        Assert.False((bool)(await ApiHost.Send(admin, Get, $"/api/v1/Menu/{id}"))["data"]!["active"]!);

        await ApiHost.Send(admin, Delete, $"/api/v1/Menu/{id}");
        // A deleted menu reads back as the route's generic DataNotFound code, where other routes
        // use their own code, such as ProductNotFound.
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Get, $"/api/v1/Menu/{id}"));
    }

    [Fact]
    public async Task A23_menu_groups_form_a_tree_in_their_menu_and_keep_their_display_order()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Group");
        var menu = await IdAsync(admin, "/api/v1/Menu", new { name, active = true, @default = false });
        var root = await IdAsync(admin, "/api/v1/MenuGroup", new { name, active = true, menu_id = menu });
        var sub = await IdAsync(admin, "/api/v1/MenuGroup", new { name = name + " sub", active = true, menu_id = menu, parent_id = root });

        // In the tree model the root group appears once at the top level with the sub group nested
        // as its first child; Single fails if the root is missing or listed twice at the top.
        var tree = await ListAsync(admin, "/api/v1/MenuGroup/treemodel");
        var node = tree.Single(g => (int)g!["id"]! == root)!;
        Assert.Equal(sub, (int)node["children"]![0]!["id"]!);
        Assert.Contains(await ListAsync(admin, "/api/v1/MenuGroup/treemodel?keyValue=true"), g => (int)g!["id"]! == root);
        Assert.Contains((await ApiHost.Send(admin, Get, $"/api/v1/Menu/{menu}"))["data"]!["menu_groups"]!.AsArray(), g => (int)g!["id"]! == root);

        await ApiHost.Send(admin, Put, $"/api/v1/MenuGroup/{sub}",
            new { name = name + " renamed", language_id = 1, active = true, sub_menu_group = true, parent_id = root, product_ids = Array.Empty<int>() });
        // The order-display patch takes a list of item_id/order_display pairs; the value is read
        // back as display_order.
        await ApiHost.Send(admin, Patch, "/api/v1/MenuGroup/order-display", new { items = new[] { new { item_id = sub, order_display = 7 } } });
        var read = (await ApiHost.Send(admin, Get, $"/api/v1/MenuGroup/{sub}"))["data"]!;
        // One tuple comparison checks the rename, the order and that the sub group kept its
        // parent.
        Assert.Equal((name + " renamed", 7, root), ((string)read["name"]!, (int)read["display_order"]!, (int)read["parent"]!["id"]!));
    }

    [Fact]
    public async Task A_menu_group_with_a_live_sub_group_is_not_deleted_and_a_sub_group_needs_a_known_parent()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Tree");
        var menu = await IdAsync(admin, "/api/v1/Menu", new { name, active = true, @default = false });
        var root = await IdAsync(admin, "/api/v1/MenuGroup", new { name, active = true, menu_id = menu });
        var sub = await IdAsync(admin, "/api/v1/MenuGroup", new { name = name + " sub", active = true, menu_id = menu, parent_id = root });

        // While the root still has a live sub group its delete is refused with 405; deleting the
        // sub group first lets the root go, which is the order the rule needs.
        var (status, body) = await ApiHost.Try(admin, Delete, $"/api/v1/MenuGroup/{root}");
        Assert.Equal((405, "MenuGroupDeletePermission"), (status, (string)body!["error"]!));
        await ApiHost.Send(admin, Delete, $"/api/v1/MenuGroup/{sub}");
        await ApiHost.Send(admin, Delete, $"/api/v1/MenuGroup/{root}");
        // The central admin's client sends the second organization's header, so the menu and group
        // it adds belong there.
        var (central, _) = await api.OtherOrganizationAsync();
        var foreign = await IdAsync(central, "/api/v1/MenuGroup", new { name, active = true, menu_id = await IdAsync(central, "/api/v1/Menu", new { name, active = true, @default = false }) });
        // The admin of organization 1 cannot delete the other organization's group: it reports
        // DataNotFound, and the central client can still read the group afterwards.
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Delete, $"/api/v1/MenuGroup/{foreign}"));
        await ApiHost.Send(central, Get, $"/api/v1/MenuGroup/{foreign}");

        // int.MaxValue is used as a parent id that no group is expected to have.
        Assert.Equal("MenuGroupNotFound", await ErrorAsync(admin, Post, "/api/v1/MenuGroup", new { name, active = true, menu_id = menu, parent_id = int.MaxValue }));
    }

    [Fact]
    public async Task A36_products_are_added_with_their_default_serving_listed_for_the_cashier_updated_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Latte");
        var menu = await IdAsync(admin, "/api/v1/Menu", new { name, active = true, @default = false });
        var group = await IdAsync(admin, "/api/v1/MenuGroup", new { name, active = true, menu_id = menu });
        // Read as bool? so that groups without system_defined_default count as not the default;
        // First throws if no group is the default.
        var defaultGroup = (int)(await ListAsync(admin, "/api/v1/FeatureGroup")).First(g => (bool?)g!["system_defined_default"] == true)!["id"]!;
        var (product, serving) = await AddProductAsync(admin, name, 45m);

        var detail = (await ApiHost.Send(admin, Get, $"/api/v1/Product/{product}"))["data"]!;
        Assert.True((bool)detail["servings"]![0]!["default"]!);
        // AddProductAsync sent no feature groups, yet the product holds the system-defined default
        // group, so the API attaches it on add.
        Assert.Contains(detail["feature_groups"]!.AsArray(), g => (int)g!["id"]! == defaultGroup);
        Assert.Contains(await ListAsync(admin, "/api/v1/Product?purchase=true"), p => (int)p!["id"]! == product);
        // In the cashier listing "servings" is a single object, the default serving, not an array;
        // Single needs the product listed exactly once.
        var cashier = (await ListAsync(admin, "/api/v1/Product/cashierapp")).Single(p => (int)p!["id"]! == product)!;
        Assert.Equal((serving, 45m, (int)detail["stock_measure_unit_id"]!),
            ((int)cashier["servings"]!["id"]!, (decimal)cashier["servings"]!["price"]!, (int)cashier["stock_measure_unit_id"]!));

        // A client may send the system-defined default feature group among its own; the product takes it once.
        var other = await IdAsync(admin, "/api/v1/Product", new
        {
            name = name + " 2", active = true, tax_definition_id = (int)detail["tax_definition"]!["id"]!, report_group_id = (int)detail["report_group"]!["id"]!,
            stock_measure_unit_id = (int)detail["stock_measure_unit_id"]!, feature_group_ids = new[] { defaultGroup }, menu_group_ids = new[] { group },
            printer_ids = Array.Empty<int>(), default_serving = new { serving_type_id = (int)detail["servings"]![0]!["serving_type"]!["id"]!, value = 1m, price = 30m }
        });
        // This product was added with a menu group, so the productWithMenu listing must hold it.
        Assert.Contains(await ListAsync(admin, "/api/v1/Product?productWithMenu=true"), p => (int)p!["id"]! == other);

        // A full PUT body: empty feature group and printer lists, one menu group; the reply shows
        // that menu group first.
        var update = new
        {
            name = name + " big", language_id = 1, active = true, tax_definition_id = (int)detail["tax_definition"]!["id"]!,
            report_group_id = (int)detail["report_group"]!["id"]!, stock_measure_unit_id = (int)detail["stock_measure_unit_id"]!,
            feature_group_ids = Array.Empty<int>(), menu_group_ids = new[] { group }, printer_ids = Array.Empty<int>()
        };
        Assert.Equal(group, (int)(await ApiHost.Send(admin, Put, $"/api/v1/Product/{product}", update))["data"]!["menu_groups"]![0]!["id"]!);
        await ApiHost.Send(admin, Patch, $"/api/v1/Product/{product}", new { favorite = true });
        await ApiHost.Send(admin, Patch, "/api/v1/Product/order-display", new { items = new[] { new { item_id = product, order_display = 3 } } });
        var read = (await ApiHost.Send(admin, Get, $"/api/v1/Product/{product}"))["data"]!;
        Assert.Equal((name + " big", true, 3), ((string)read["name"]!, (bool)read["favorite"]!, (int)read["display_order"]!));

        await ApiHost.Send(admin, Delete, $"/api/v1/Product/{product}");
        // After delete the product route reports its own ProductNotFound code.
        Assert.Equal("ProductNotFound", await ErrorAsync(admin, Get, $"/api/v1/Product/{product}"));
    }

    [Fact]
    public async Task A_product_update_keeps_its_printers_once_and_wants_every_id_list()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Printed");
        var (product, _) = await AddProductAsync(admin, name);
        var detail = (await ApiHost.Send(admin, Get, $"/api/v1/Product/{product}"))["data"]!;
        // Registers a printer client device under the test's unique name as its uuid, then finds
        // its id in the full device list; Single needs that uuid to occur once.
        await ApiHost.Send(admin, Post, "/api/v1/PrinterClientDevice/addorupdate", new { client_uuid = name, printer_name_list = new[] { new { printer_name = name } } });
        var device = (int)(await ListAsync(admin, "/api/v1/PrinterClientDevice/getall")).Single(d => (string)d!["client_uuid"]! == name)!["id"]!;
        // The printer is tied to that device; printer_type_id is sent as the value the route
        // takes.
        var printer = await IdAsync(admin, "/api/v1/Printer", new { name, printer_client_device_id = device, printer_type_id = 10, serve_writer = true, product_ids = Array.Empty<int>() });

        // Builds the full PUT body with the given printer ids; passing null sends printer_ids as
        // null rather than leaving it out.
        object Update(int[]? printers) => new
        {
            name, language_id = 1, active = true, tax_definition_id = (int)detail["tax_definition"]!["id"]!, report_group_id = (int)detail["report_group"]!["id"]!,
            stock_measure_unit_id = (int)detail["stock_measure_unit_id"]!, feature_group_ids = Array.Empty<int>(), menu_group_ids = Array.Empty<int>(), printer_ids = printers
        };
        // Sets the printer, sends the same list again, clears it and sets it again; each PUT must
        // answer 2xx, so a repeated or re-added printer must not make the update fail.
        foreach (var printers in new[] { new[] { printer }, new[] { printer }, Array.Empty<int>(), new[] { printer } })
            await ApiHost.Send(admin, Put, $"/api/v1/Product/{product}", Update(printers));

        // A null printer list is refused with 422 DataValidationFailed, while an empty list is
        // accepted above: every id list must be present.
        var (status, body) = await ApiHost.Try(admin, Put, $"/api/v1/Product/{product}", Update(null));
        Assert.Equal((422, "DataValidationFailed"), (status, (string)body!["error"]!));
        // Patching a product id that no row is expected to have reports ProductNotFound.
        Assert.Equal("ProductNotFound", await ErrorAsync(admin, Patch, $"/api/v1/Product/{int.MaxValue}", new { active = true }));
    }

    [Fact]
    public async Task A41_servings_are_added_to_a_product_listed_updated_ordered_and_take_the_default()
    {
        var admin = await api.LoginAsync();
        var (product, first) = await AddProductAsync(admin, Unique("Tea"));
        // Last rather than First, so the second serving may have a different type; with only one
        // system-defined type both are the same.
        var servingType = (int)(await ListAsync(admin, "/api/v1/ServingType")).Last(t => (bool)t!["system_defined"]!)!["id"]!;

        var second = await IdAsync(admin, "/api/v1/Serving",
            new { serving_type_id = servingType, value = 2m, price = 60m, barcode = "869000", active = true, @default = false, product_id = product });
        // Two servings: the default made with the product and this one.
        Assert.Equal(2, (await ListAsync(admin, $"/api/v1/Serving?productId={product}")).Count);
        await ApiHost.Send(admin, Put, $"/api/v1/Serving/{second}", new { serving_type_id = servingType, value = 2m, price = 65m, barcode = "869001", active = true, @default = false });
        await ApiHost.Send(admin, Patch, "/api/v1/Serving/order-display", new { items = new[] { new { item_id = second, order_display = 1 } } });
        var read = (await ApiHost.Send(admin, Get, $"/api/v1/Serving/{second}"))["data"]!;
        Assert.Equal((65m, "869001", 1), ((decimal)read["price"]!, (string)read["barcode"]!, (int)read["display_order"]!));

        await ApiHost.Send(admin, Patch, $"/api/v1/Serving/{second}", new { @default = true });
        var servings = await ListAsync(admin, $"/api/v1/Serving?productId={product}");
        // Single checks that making the second serving the default took the flag off the first
        // one, leaving exactly one default.
        Assert.Equal(second, (int)servings.Single(s => (bool)s!["default"]!)!["id"]!);
        await IdAsync(admin, "/api/v1/Serving",
            new { serving_type_id = servingType, value = 3m, price = 90m, active = true, @default = false, product_id = product });
        // Neither a new non-default serving nor a PUT of the first with default false moves the
        // default away from the second.
        await ApiHost.Send(admin, Put, $"/api/v1/Serving/{first}", new { serving_type_id = servingType, value = 1m, price = 40m, active = true, @default = false });
        Assert.Equal(second, (int)(await ListAsync(admin, $"/api/v1/Serving?productId={product}")).Single(s => (bool)s!["default"]!)!["id"]!);
        // The first serving is no longer the default, so its delete is allowed, unlike in the test
        // below.
        await ApiHost.Send(admin, Delete, $"/api/v1/Serving/{first}");
        // Giving up the default leaves it on the earliest live serving, never on the deleted one.
        await ApiHost.Send(admin, Patch, $"/api/v1/Serving/{second}", new { @default = false });
        Assert.True((bool)(await ApiHost.Send(admin, Get, $"/api/v1/Serving/{second}"))["data"]!["default"]!);
        // The cashier listing's single serving object follows the product's default serving.
        Assert.Equal(second, (int)(await ListAsync(admin, "/api/v1/Product/cashierapp")).Single(p => (int)p!["id"]! == product)!["servings"]!["id"]!);
    }

    [Fact]
    public async Task The_default_serving_is_not_deleted()
    {
        var admin = await api.LoginAsync();
        var (_, serving) = await AddProductAsync(admin, Unique("Soup"));

        // The only serving of a new product is its default, so this delete must be refused.
        var (status, body) = await ApiHost.Try(admin, Delete, $"/api/v1/Serving/{serving}");

        Assert.Equal((405, "ServingDefaultNotDelete"), (status, (string)body!["error"]!));
        // The refused delete left the serving in place and still the default.
        Assert.True((bool)(await ApiHost.Send(admin, Get, $"/api/v1/Serving/{serving}"))["data"]!["default"]!);
    }

    [Fact]
    public async Task A44_serving_types_are_added_searched_renamed_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Jumbo");

        var id = await IdAsync(admin, "/api/v1/ServingType", new { name });
        // Search by the unique name must match exactly one serving type.
        Assert.Single(await ListAsync(admin, "/api/v1/ServingType?search=" + Uri.EscapeDataString(name)));
        Assert.Equal(name + " XL", (string)(await ApiHost.Send(admin, Put, $"/api/v1/ServingType/{id}", new { name = name + " XL", language_id = 1 }))["data"]!["name"]!);
        await ApiHost.Send(admin, Delete, $"/api/v1/ServingType/{id}");
        Assert.Equal("ServingTypeNotFound", await ErrorAsync(admin, Get, $"/api/v1/ServingType/{id}"));
    }

    [Fact]
    public async Task System_defined_serving_types_and_measure_units_are_not_changed()
    {
        var admin = await api.LoginAsync();
        var type = (await ListAsync(admin, "/api/v1/ServingType")).First(t => (bool)t!["system_defined"]!)!;
        var unit = (await ListAsync(admin, "/api/v1/MeasureUnit")).First(u => (bool)u!["system_defined"]!)!;
        var typeUrl = $"/api/v1/ServingType/{(int)type["id"]!}";
        var unitUrl = $"/api/v1/MeasureUnit/{(int)unit["id"]!}";

        // On a system-defined serving type, rename, soft delete by PATCH and DELETE are all
        // refused with the same code.
        Assert.Equal("ServingTypeDefinedNotDelete", await ErrorAsync(admin, Put, typeUrl, new { name = Unique("Renamed"), language_id = 1 }));
        Assert.Equal("ServingTypeDefinedNotDelete", await ErrorAsync(admin, Patch, typeUrl, new { deleted = true }));
        Assert.Equal("ServingTypeDefinedNotDelete", await ErrorAsync(admin, Delete, typeUrl));
        // The name read back is unchanged, so the refused PUT wrote nothing.
        Assert.Equal((string)type["name"]!, (string)(await ApiHost.Send(admin, Get, typeUrl))["data"]!["name"]!);
        // Measure units are checked for PATCH and DELETE only; a rename is not tried here.
        Assert.Equal("MeasureUnitCannotOperation", await ErrorAsync(admin, Patch, unitUrl, new { deleted = true }));
        Assert.Equal("MeasureUnitCannotOperation", await ErrorAsync(admin, Delete, unitUrl));
    }

    /// <summary>
    /// Each body is raw JSON with a {name} placeholder; JsonNode bodies are written with their keys
    /// as they stand, so the keys are given in snake_case. The Material body refers to measure unit
    /// id 1, which must exist.
    /// </summary>
    [Theory]
    [InlineData("Menu", """{"name":"{name}","active":true,"default":false}""")]
    [InlineData("ServingType", """{"name":"{name}"}""")]
    [InlineData("MeasureUnit", """{"name":"{name}"}""")]
    [InlineData("ReportGroup", """{"name":"{name}"}""")]
    [InlineData("TaxDefinition", """{"name":"{name}","tax":10}""")]
    [InlineData("Material", """{"name":"{name}","stock_measure_unit_id":1}""")]
    public async Task A_name_that_already_exists_is_refused(string route, string body)
    {
        var admin = await api.LoginAsync();
        // E.g. "Menu 3f2a9c1b" for the Menu route, the same name for both posts below.
        var json = body.Replace("{name}", Unique(route));
        await ApiHost.Send(admin, Post, "/api/v1/" + route, JsonNode.Parse(json));

        // The second post of the same body must be refused with 400 NameAlreadyExists.
        var (status, error) = await ApiHost.Try(admin, Post, "/api/v1/" + route, JsonNode.Parse(json));

        Assert.Equal((400, "NameAlreadyExists"), (status, (string)error!["error"]!));
    }

    [Fact]
    public async Task A12_features_are_added_without_and_with_groups_updated_ordered_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Ketchup");
        var group = await IdAsync(admin, "/api/v1/FeatureGroup", new { name, multiple_select = true, active = true });

        // One feature with no group list at all, one with a group, so both add paths are run.
        var alone = await IdAsync(admin, "/api/v1/Feature", new { name, additional_price = 1.5m, active = true });
        var grouped = await IdAsync(admin, "/api/v1/Feature", new { name = name + " 2", additional_price = 2m, active = true, feature_group_ids = new[] { group } });
        Assert.Equal(group, (int)(await ApiHost.Send(admin, Get, $"/api/v1/Feature/{grouped}"))["data"]!["feature_groups"]![0]!["id"]!);
        Assert.Contains(await ListAsync(admin, "/api/v1/Feature?keyValue=true"), f => (int)f!["id"]! == alone);

        // A PUT without feature_group_ids leaves the feature with no groups: the reply shows the
        // new price and an empty group list.
        var updated = (await ApiHost.Send(admin, Put, $"/api/v1/Feature/{grouped}", new { name = name + " 3", additional_price = 3m, language_id = 1, active = true }))["data"]!;
        Assert.Equal((3m, 0), ((decimal)updated["additional_price"]!, updated["feature_groups"]!.AsArray().Count));
        await ApiHost.Send(admin, Patch, $"/api/v1/Feature/{alone}", new { active = false });
        await ApiHost.Send(admin, Patch, "/api/v1/Feature/order-display", new { items = new[] { new { item_id = alone, order_display = 4 } } });
        var read = (await ApiHost.Send(admin, Get, $"/api/v1/Feature/{alone}"))["data"]!;
        Assert.Equal((false, 4), ((bool)read["active"]!, (int)read["display_order"]!));
        var (central, _) = await api.OtherOrganizationAsync();
        var foreign = await IdAsync(central, "/api/v1/Feature", new { name, additional_price = 1m, active = true });
        // The admin's order-display patch naming the other organization's feature is refused with
        // DataNotFound.
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Patch, "/api/v1/Feature/order-display", new { items = new[] { new { item_id = foreign, order_display = 9 } } }));
        // Read by the central client, the feature's display order was not set to 9 by the refused
        // patch.
        Assert.NotEqual(9, (int)(await ApiHost.Send(central, Get, $"/api/v1/Feature/{foreign}"))["data"]!["display_order"]!);

        await ApiHost.Send(admin, Delete, $"/api/v1/Feature/{alone}");
        // After delete the feature route reports FeatureNotFound.
        Assert.Equal("FeatureNotFound", await ErrorAsync(admin, Get, $"/api/v1/Feature/{alone}"));
    }

    [Fact]
    public async Task A13_feature_groups_are_added_without_and_with_features_updated_ordered_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Sauces");
        var feature = await IdAsync(admin, "/api/v1/Feature", new { name, additional_price = 0m, active = true });

        var empty = await IdAsync(admin, "/api/v1/FeatureGroup", new { name, multiple_select = false, active = true });
        // A multiple-select group with max_select_count 3 and one feature, read back below with
        // both.
        var group = await IdAsync(admin, "/api/v1/FeatureGroup", new { name = name + " 2", multiple_select = true, max_select_count = 3, active = true, feature_ids = new[] { feature } });
        var read = (await ApiHost.Send(admin, Get, $"/api/v1/FeatureGroup/{group}"))["data"]!;
        Assert.Equal((3, feature), ((int)read["max_select_count"]!, (int)read["features"]![0]!["id"]!));

        var updated = (await ApiHost.Send(admin, Put, $"/api/v1/FeatureGroup/{empty}", new { name = name + " 3", language_id = 1, multiple_select = false, active = true, feature_ids = new[] { feature } }))["data"]!;
        // max_select_count was not sent for this single-select group, yet the reply gives 1.
        Assert.Equal((1, feature), ((int)updated["max_select_count"]!, (int)updated["features"]![0]!["id"]!));
        await ApiHost.Send(admin, Put, $"/api/v1/FeatureGroup/{group}", new { name = name + " 2", language_id = 1, multiple_select = true, active = true });
        // A PUT without feature_ids empties the group's features.
        Assert.Empty((await ApiHost.Send(admin, Get, $"/api/v1/FeatureGroup/{group}"))["data"]!["features"]!.AsArray());
        await ApiHost.Send(admin, Patch, $"/api/v1/FeatureGroup/{group}", new { active = false });
        await ApiHost.Send(admin, Patch, "/api/v1/FeatureGroup/order-display", new { items = new[] { new { item_id = group, order_display = 5 } } });
        // The keyValue listing also carries the new display order.
        Assert.Contains(await ListAsync(admin, "/api/v1/FeatureGroup?keyValue=true"), g => (int)g!["id"]! == group && (int)g["display_order"]! == 5);

        await ApiHost.Send(admin, Delete, $"/api/v1/FeatureGroup/{group}");
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Get, $"/api/v1/FeatureGroup/{group}"));
    }

    [Fact]
    public async Task A21_measure_units_are_added_renamed_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Dram");

        var id = await IdAsync(admin, "/api/v1/MeasureUnit", new { name, erp_integration_key = "DR" });
        // The ERP key sent on add is read back unchanged.
        Assert.Equal("DR", (string)(await ApiHost.Send(admin, Get, $"/api/v1/MeasureUnit/{id}"))["data"]!["erp_integration_key"]!);
        Assert.Equal(name + "s", (string)(await ApiHost.Send(admin, Put, $"/api/v1/MeasureUnit/{id}", new { name = name + "s", language_id = 1 }))["data"]!["name"]!);
        await ApiHost.Send(admin, Delete, $"/api/v1/MeasureUnit/{id}");
        // After delete the measure unit route reports MeasureUnitNotFound.
        Assert.Equal("MeasureUnitNotFound", await ErrorAsync(admin, Get, $"/api/v1/MeasureUnit/{id}"));
    }

    [Fact]
    public async Task A39_report_groups_are_added_renamed_searched_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Beverages");

        var id = await IdAsync(admin, "/api/v1/ReportGroup", new { name });
        await ApiHost.Send(admin, Put, $"/api/v1/ReportGroup/{id}", new { name = name + " 2" });
        // Search by the new name finds exactly one group, so the rename took.
        Assert.Single(await ListAsync(admin, "/api/v1/ReportGroup?search=" + Uri.EscapeDataString(name + " 2")));
        await ApiHost.Send(admin, Delete, $"/api/v1/ReportGroup/{id}");
        // Only the deleted=false listing is checked: the group must be gone from it.
        Assert.DoesNotContain(await ListAsync(admin, "/api/v1/ReportGroup?deleted=false"), g => (int)g!["id"]! == id);
    }

    [Fact]
    public async Task A48_takeaway_areas_are_added_updated_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("Centre");

        var id = await IdAsync(admin, "/api/v1/TakeawayArea", new { name, minimum_price = 50.5m });
        // decimal equality ignores scale, so 60m matches a reply read back as 60.00.
        Assert.Equal(60m, (decimal)(await ApiHost.Send(admin, Put, $"/api/v1/TakeawayArea/{id}", new { name, minimum_price = 60m }))["data"]!["minimum_price"]!);
        Assert.Contains(await ListAsync(admin, "/api/v1/TakeawayArea"), a => (int)a!["id"]! == id);
        await ApiHost.Send(admin, Delete, $"/api/v1/TakeawayArea/{id}");
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Get, $"/api/v1/TakeawayArea/{id}"));
    }

    [Fact]
    public async Task A49_tax_definitions_are_added_updated_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = Unique("KDV");

        var id = await IdAsync(admin, "/api/v1/TaxDefinition", new { name, tax = 10 });
        // tax is sent and read as an int, 10 then 20.
        Assert.Equal(20, (int)(await ApiHost.Send(admin, Put, $"/api/v1/TaxDefinition/{id}", new { name, tax = 20 }))["data"]!["tax"]!);
        Assert.Contains(await ListAsync(admin, "/api/v1/TaxDefinition"), t => (int)t!["id"]! == id);
        await ApiHost.Send(admin, Delete, $"/api/v1/TaxDefinition/{id}");
        // After delete the tax definition route reports the generic DataNotFound code.
        Assert.Equal("DataNotFound", await ErrorAsync(admin, Get, $"/api/v1/TaxDefinition/{id}"));
    }
}
