/*
 * Drives materials, serving recipes, feature recipes and their items through the live HTTP routes,
 * each test creating uniquely named rows so it can find its own data in shared lists. Products and
 * materials come from CatalogueTests helpers, and each recipe is built on the serving id those
 * return. Items are made inline with a recipe and then added, changed and removed through their
 * own routes. Each flow ends by deleting and checking the route's not-found error code. The theory
 * checks that every recipe list route refuses a call that lacks its parent filter.
 */
using System.Text.Json.Nodes;

// Jobs A20 materials, A42 serving recipes, A43 serving recipe items, A14 feature recipes, A15 feature recipe items: a
// product's serving and a feature take materials through their recipes over the real routes; recipe lists need their parent.
[Collection("api")]
public class RecipeTests(ApiHost api)
{
    private static readonly HttpMethod Get = HttpMethod.Get, Post = HttpMethod.Post, Put = HttpMethod.Put, Delete = HttpMethod.Delete;

    /// <summary>
    /// Reads the "data" array of a successful list call; the null-forgiving operators mean a
    /// response without it fails the test with an exception rather than an assertion.
    /// </summary>
    private static async Task<JsonArray> ListAsync(HttpClient client, string url) => (await ApiHost.Send(client, Get, url))["data"]!.AsArray();

    /// <summary>
    /// Uses Try instead of Send so that an error response still yields its body; the result is the
    /// body's "error" string, or null when there is no body.
    /// </summary>
    private static async Task<string?> ErrorAsync(HttpClient client, string url) => (string?)(await ApiHost.Try(client, Get, url)).Body?["error"];

    /// <summary>
    /// Creates a material with the given stock unit id and returns its new id; the unit id decides
    /// which measure unit the recipe items later report.
    /// </summary>
    private static Task<int> MaterialAsync(HttpClient client, string name, int unit) =>
        CatalogueTests.IdAsync(client, "/api/v1/Material", new { name, stock_measure_unit_id = unit });

    [Fact]
    public async Task A20_materials_are_added_listed_updated_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = CatalogueTests.Unique("Milk");

        var id = await CatalogueTests.IdAsync(admin, "/api/v1/Material", new { name, erp_integration_key = "M1", stock_measure_unit_id = 4 });
        // The search is URL-escaped because Unique may put characters into the name that would
        // otherwise break the query string.
        Assert.Contains(await ListAsync(admin, "/api/v1/Material?search=" + Uri.EscapeDataString(name)), m => (int)m!["id"]! == id);
        var updated = (await ApiHost.Send(admin, Put, $"/api/v1/Material/{id}", new { name = name + " whole", stock_measure_unit_id = 5 }))["data"]!;
        Assert.Equal((name + " whole", 5), ((string)updated["name"]!, (int)updated["stock_measure_unit_id"]!));
        await ApiHost.Send(admin, Delete, $"/api/v1/Material/{id}");
        // Once the row is gone, the same search returns the MaterialNotFound error rather than an
        // empty data array.
        Assert.Equal("MaterialNotFound", await ErrorAsync(admin, "/api/v1/Material?search=" + Uri.EscapeDataString(name)));
    }

    [Fact]
    public async Task A42_A43_a_serving_recipe_takes_materials_and_its_items_are_added_changed_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = CatalogueTests.Unique("Latte");
        // Only the serving id of the new product is needed, since recipes hang off a serving
        // rather than the product.
        var (_, serving) = await CatalogueTests.AddProductAsync(admin, name);
        var milk = await MaterialAsync(admin, name + " milk", 4);
        var beans = await MaterialAsync(admin, name + " beans", 3);

        var recipe = (await ApiHost.Send(admin, Post, "/api/v1/ServingRecipe",
            new { name, serving_id = serving, items = new[] { new { material_id = milk, quantity = 0.2m }, new { material_id = beans, quantity = 18m } } }))["data"]!;
        var id = (int)recipe["id"]!;
        // The first item is the milk created with unit 4, and its nested measure unit is expected
        // to come back named "Litre".
        Assert.Equal("Litre", (string)recipe["serving_recipe_items"]![0]!["measure_unit"]!["name"]!);
        Assert.Contains(await ListAsync(admin, $"/api/v1/ServingRecipe?servingId={serving}"), r => (int)r!["id"]! == id);
        Assert.Equal(name + " big", (string)(await ApiHost.Send(admin, Put, $"/api/v1/ServingRecipe/{id}", new { name = name + " big" }))["data"]!["name"]!);

        var item = await CatalogueTests.IdAsync(admin, "/api/v1/ServingRecipeItem", new { serving_recipe_id = id, material_id = beans, quantity = 5m });
        // Two items from the create call plus the one just added make 3, which also shows that
        // items sent with the recipe are stored as ordinary items.
        Assert.Equal(3, (await ListAsync(admin, $"/api/v1/ServingRecipeItem?servingRecipeId={id}")).Count);
        var changed = (await ApiHost.Send(admin, Put, $"/api/v1/ServingRecipeItem/{item}", new { material_id = milk, quantity = 0.1m }))["data"]!;
        Assert.Equal((milk, 0.1m), ((int)changed["material"]!["id"]!, (decimal)changed["quantity"]!));
        await ApiHost.Send(admin, Delete, $"/api/v1/ServingRecipeItem/{item}");
        // Serving recipe routes answer a missing id with their own error code, unlike the feature
        // recipe routes below, which answer with DataNotFound.
        Assert.Equal("ServingRecipeItemNotFound", await ErrorAsync(admin, $"/api/v1/ServingRecipeItem/{item}"));

        await ApiHost.Send(admin, Delete, $"/api/v1/ServingRecipe/{id}");
        Assert.Equal("ServingRecipeNotFound", await ErrorAsync(admin, $"/api/v1/ServingRecipe/{id}"));
    }

    [Fact]
    public async Task A14_A15_a_feature_recipe_takes_materials_per_serving_and_its_items_are_added_changed_and_deleted()
    {
        var admin = await api.LoginAsync();
        var name = CatalogueTests.Unique("Shot");
        var (_, serving) = await CatalogueTests.AddProductAsync(admin, name);
        var feature = await CatalogueTests.IdAsync(admin, "/api/v1/Feature", new { name, additional_price = 5m, active = true });
        var beans = await MaterialAsync(admin, name + " beans", 3);
        var milk = await MaterialAsync(admin, name + " milk", 4);

        // A feature recipe is keyed by both a feature and a serving, so the same feature can take
        // different materials per serving.
        var recipe = (await ApiHost.Send(admin, Post, "/api/v1/FeatureRecipe",
            new { name, feature_id = feature, serving_id = serving, items = new[] { new { material_id = beans, quantity = 9m } } }))["data"]!;
        var id = (int)recipe["id"]!;
        // The created recipe echoes the feature id and nests each item's full material, which is
        // how the single beans item is recognised.
        Assert.Equal((feature, beans), ((int)recipe["feature_id"]!, (int)recipe["feature_serving_recipe_items"]![0]!["material"]!["id"]!));
        Assert.Contains(await ListAsync(admin, $"/api/v1/FeatureRecipe?servingId={serving}"), r => (int)r!["id"]! == id);
        Assert.Equal(name + " double", (string)(await ApiHost.Send(admin, Put, $"/api/v1/FeatureRecipe/{id}", new { name = name + " double" }))["data"]!["name"]!);

        var item = await CatalogueTests.IdAsync(admin, "/api/v1/FeatureRecipeItem", new { feature_serving_recipe_id = id, material_id = milk, quantity = 0.05m });
        // One item from the create call plus the milk item added here make 2.
        Assert.Equal(2, (await ListAsync(admin, $"/api/v1/FeatureRecipeItem?featureServingRecipeId={id}")).Count);
        // Unlike the serving item update, this body repeats the parent recipe id alongside the new
        // quantity.
        var changed = (await ApiHost.Send(admin, Put, $"/api/v1/FeatureRecipeItem/{item}", new { feature_serving_recipe_id = id, material_id = milk, quantity = 0.1m }))["data"]!;
        Assert.Equal(0.1m, (decimal)changed["quantity"]!);
        await ApiHost.Send(admin, Delete, $"/api/v1/FeatureRecipeItem/{item}");
        Assert.Equal("DataNotFound", await ErrorAsync(admin, $"/api/v1/FeatureRecipeItem/{item}"));

        // An admin whose feature claims were taken away may no longer change recipes.
        var limited = CatalogueTests.Unique("adm").Replace(" ", "");
        var user = await CatalogueTests.IdAsync(admin, "/api/v1/User", new { name = "Ad", last_name = "Soyad", user_name = limited, email = limited + "@x.example",
            phone_number = "05550000000", password = "Secret123", role_id = 3, active = true, manage_organization_ids = new[] { 1 } });
        // The authority route takes a list of claim ids with a status each; sending false for
        // these three is what removes the rights checked below.
        await ApiHost.Send(admin, Put, $"/api/v1/User/{user}/authority", new[] { 18, 19, 20 }.Select(claim => new { id = claim, status = false }).ToArray());
        var client = await api.LoginAsync(limited, "Secret123");
        // An empty item list is enough here, because the 403 is expected before the body matters.
        Assert.Equal(403, (await ApiHost.Try(client, Post, "/api/v1/FeatureRecipe", new { name, feature_id = feature, serving_id = serving, items = Array.Empty<object>() })).Status);
        Assert.Equal(403, (await ApiHost.Try(client, Delete, $"/api/v1/FeatureRecipe/{id}")).Status);

        // The restricted user's refused delete left the recipe in place, so the admin removes it
        // here.
        await ApiHost.Send(admin, Delete, $"/api/v1/FeatureRecipe/{id}");
        Assert.Equal("DataNotFound", await ErrorAsync(admin, $"/api/v1/FeatureRecipe/{id}"));
    }

    [Theory]
    [InlineData("/api/v1/ServingRecipe", "ServingIdQueryError")]
    [InlineData("/api/v1/FeatureRecipe", "ServingIdQueryError")]
    [InlineData("/api/v1/ServingRecipeItem", "ServingRecipeIdQueryError")]
    [InlineData("/api/v1/FeatureRecipeItem", "IncorrectId")]
    public async Task A_recipe_list_needs_its_parent_id(string url, string error)
    {
        var admin = await api.LoginAsync();

        // Try is used because a 400 is the expected outcome, and the body carries the
        // route-specific error code.
        var (status, body) = await ApiHost.Try(admin, Get, url);

        Assert.Equal((400, error), (status, (string)body!["error"]!));
    }
}
