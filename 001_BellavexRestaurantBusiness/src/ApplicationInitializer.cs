using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed;

namespace Bellavex.Restaurant.Business
{
    /// <summary>
    /// You can add the code you want here to run when the project starts.
    /// </summary>
    public class ApplicationInitializer
    {
        private readonly PrisarelContext _context;
        private readonly SetupSeeder _seeder;
        private readonly SetupDataInitializer _setupDataInitializer;
        private readonly ILogger _logger;

        public ApplicationInitializer
        (
            PrisarelContext context,
            SetupSeeder seeder,
            SetupDataInitializer setupDataInitializer,
            ILogger<ApplicationInitializer> logger
        )
        {
            _context = context;
            _seeder = seeder;
            _setupDataInitializer = setupDataInitializer;
            _logger = logger;
        }

        /// <summary>
        /// Methods that should be started before the application starts.
        /// </summary>
        public async Task StartAsync()
        {
            _logger.LogInformation("Migrations and data seed started");

            // The following method automatically migrates the database to the latest updates.
            _logger.LogInformation("Applying Database Migrations");
            // This must finish before both seed steps, which write into the schema it brings up to
            // date. Each step is awaited in turn, so a failure here stops the seeding and the
            // completion message is never logged.
            await _context.Database.MigrateAsync();

            _logger.LogInformation("Seeding general data");
            await _seeder.SeedAsync();

            // You can initialize any definition required for the new tenant here.
            _logger.LogInformation("Seeding setup data");
            // Runs only after the general seed has completed.
            await _setupDataInitializer.InitializeAsync();

            _logger.LogInformation("Migrations and data seed completed. You can safely close this application");
        }

    }
}
