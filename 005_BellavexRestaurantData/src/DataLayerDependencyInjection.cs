/*
 * Registers the data layer: PrisarelContext on SQL Server with the "MSSQL" connection string, plus
 * the context factory and the change logger.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Bellavex.Restaurant.Data
{
    public static class DataLayerDependencyInjection
    {
        private static ILoggerFactory _dbLoggerFactory;
        public static void Add(this IServiceCollection services, IConfiguration configuration)
        {
            // A new console logger factory that passes only errors is built on each call and
            // shared by every context through the options.
            _dbLoggerFactory = LoggerFactory.Create(builder =>
            {
                builder.AddConsole();
                builder.SetMinimumLevel(LogLevel.Error);
            });
            var connStr = configuration.GetConnectionString("MSSQL");

            // Contexts are registered as transient while their options are scoped.
            services.AddDbContext<PrisarelContext>(options =>
            {
                options.UseLoggerFactory(_dbLoggerFactory)
                    .UseSqlServer(connStr);
            }, ServiceLifetime.Transient, ServiceLifetime.Scoped);

            services.AddTransient<DbContextFactory>();
            services.AddScoped<DataChangeLogger>();
        }
    }
}
