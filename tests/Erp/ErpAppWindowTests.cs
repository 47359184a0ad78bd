using System.Diagnostics;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using PrisaRel.Data;
using PrisaRel.Data.Domain;

// Job P4 (the ERP integration desktop app, 003, as built for Mono): started under Xvfb on a seeded local database, it
// takes the login of its settings (admin/admin in its appsettings.json) and opens its main window. Needs mono, xvfb-run
// and xdotool (.ci/run installs them).
public sealed class ErpAppWindowTests
{
    // Types the login as a user would and prints a line once the main window is open; the app is stopped either way.
    private const string Script = """
        mono "$1" & app=$!
        login=$(timeout 60 xdotool search --sync --name 'Entegrasyon Giri' | head -1) && xdotool windowfocus --sync "$login" &&
          xdotool type admin && xdotool key Tab && xdotool type admin && xdotool key Return &&
          timeout 60 xdotool search --sync --name 'BELLAVEX Restoran ERP Entegrasyon' > /dev/null && echo 'main window open'
        kill $app
        """;

    [Fact]
    public async Task The_app_logs_in_and_opens_its_main_window_under_Xvfb()
    {
        var data = Directory.CreateTempSubdirectory().FullName;
        // The app's settings name the local database PrisaRel, kept by the SQL Server stand-in in SQLSERVER_DATA_DIR.
        using (var local = new PrisarelContext(new DbContextOptionsBuilder<PrisarelContext>().UseSqlServer($"Server=.;Database={data}/PrisaRel;Trusted_Connection=True").Options))
        {
            local.Database.Migrate();
            local.EndOfDays.Add(new EndOfDay { Id = 1, OrganizationId = 1, StartDate = DateTime.Today, EndDate = DateTime.Now, EndDateNote = "Gün sonu" });
            local.SaveChanges();
        }
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Bellavex.sln"))) root = Path.GetDirectoryName(root)!;
        var configuration = typeof(ErpAppWindowTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
        var app = Path.Combine(root, "003_PrisaRelErpIntgUI", "bin", configuration, "net48", "PrisaRel.ErpIntg.UI.exe");

        var start = new ProcessStartInfo("xvfb-run", ["-a", "-s", "-screen 0 1280x800x24", "sh", "-c", Script, "sh", app])
        {
            RedirectStandardOutput = true, RedirectStandardError = true,
            Environment = { ["LANG"] = "tr_TR.UTF-8", ["SQLSERVER_DATA_DIR"] = data },
        };
        using var run = Process.Start(start)!;
        var (output, errors) = (run.StandardOutput.ReadToEndAsync(), run.StandardError.ReadToEndAsync());
        using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(3));
        try
        {
            await run.WaitForExitAsync(timeout.Token);
        }
        finally
        {
            if (!run.HasExited) run.Kill(entireProcessTree: true);
            Directory.Delete(data, true);
        }

        Assert.True((await output).Contains("main window open"), await output + await errors);
    }
}
