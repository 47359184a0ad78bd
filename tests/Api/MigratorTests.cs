using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

// Job P2: the migrator's ApplicationInitializer migrated and seeded the test host's empty database (company,
// organization, roles and claims, users, menu, report templates); a second run adds nothing twice.
[Collection("api")]
public class MigratorTests(ApiHost api)
{
    [Fact]
    public async Task P2_the_seeded_setup_data_is_there_once_and_a_second_run_adds_nothing()
    {
        async Task<int[]> CountAsync()
        {
            using var scope = api.Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<PrisarelContext>();
            return new[] { await db.Companies.CountAsync(), await db.Organizations.CountAsync(), await db.Roles.CountAsync(),
                await db.RoleAuthorityClaims.CountAsync(), await db.Users.CountAsync(u => u.UserName == "admin"),
                await db.Menus.CountAsync(), await db.PelvetroReports.CountAsync(r => r.OrganizationId == 1) };
        }

        var before = await CountAsync();
        Assert.DoesNotContain(0, before);

        using (var scope = api.Services.CreateScope())
            await ActivatorUtilities.CreateInstance<ApplicationInitializer>(scope.ServiceProvider).StartAsync();

        Assert.Equal(before, await CountAsync());
    }
}
