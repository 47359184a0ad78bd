/*
 * Configures dependency injection and the HTTP pipeline for the web host. ConfigureServices
 * registers current-user access, the business layer, authentication, authorization, the three
 * background services and an in-memory distributed cache. It also adds controllers with a global
 * license filter and snake_case Newtonsoft JSON, a CORS policy, and Swagger with bearer security.
 * Configure pulls the app config and initializes the data change logger before it builds the
 * middleware pipeline. ConfigureContainer adds Autofac self-registrations on top of the services
 * registered in ConfigureServices.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Serilog;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Data;
using Bellavex.Restoran.Caching;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.API;

public class Startup
{
    private IConfiguration Configuration { get; }

    /// <summary>
    /// AddPolicy, UseCors and RequireCors all refer to the policy by this one name, so they must
    /// share the value.
    /// </summary>
    private readonly string _corsPolicy = "_corsPolicy";

    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddAutofac();

        services.AddCurrentUser();

        // Configure Business Layer
        BusinessLayerDependencyInjection.Add(services, Configuration);

        // Authentication
        services.AddAuthenticationConfiguration(Configuration);

        // Authorization
        services.AddAuthorizationConfiguration();

        // Background services
        services.AddHostedService<WebHookPublisherBackgroundService>();
        services.AddHostedService<LicUpdateBackgroundService>();
        services.AddHostedService<PrinterReportLogPurgeBackgroundService>();

        // Cache service
        services.AddDistributedMemoryCache();
        services.AddSingleton<ICacheService, DefaultCacheService>();

        services.AddControllers(config =>
            {
                // Added as a global filter, so it runs for every controller action.
                config.Filters.Add(new RequiresLicenceAttribute());
            })
            .AddNewtonsoftJson(options =>
            {
                // Ignore skips a property that would loop back to an object already being
                // serialized, instead of throwing.
                options.SerializerSettings.ReferenceLoopHandling =
                    Newtonsoft.Json.ReferenceLoopHandling.Ignore;

                // Snake case changes property names on the wire: ErrorTypeName is sent as
                // error_type_name and ValidationErrors as validation_errors.
                options.SerializerSettings.ContractResolver =
                    new Newtonsoft.Json.Serialization.DefaultContractResolver
                    {
                        NamingStrategy = new Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy()
                    };
            });

        services.AddCors(options =>
        {
            options.AddPolicy(_corsPolicy, builder =>
            {
                // Every requesting origin is accepted and echoed back with credentials allowed.
                // SetIsOriginAllowed is used because ASP.NET Core rejects combining AllowAnyOrigin
                // with AllowCredentials.
                builder
                    .SetIsOriginAllowed(_ => true)
                    .AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowCredentials();
            });
        });

        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc("v1", new OpenApiInfo {Title = "Resmond API", Version = "v1"});

            // Add header required filter
            c.OperationFilter<SwaggerHeaderOperationAttribute>();

            // Declares the Authorization header as an API-key style input, so Swagger UI sends the
            // whole typed text, including the Bearer prefix, as the header value.
            c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
            {
                In = ParameterLocation.Header,
                Description =
                    "JWT Authorization header using the Bearer scheme. \r\n\r\n Enter 'Bearer' [space] and then your token in the text input below.\r\n\r\nExample: \"Bearer 12345abcdef\"",
                BearerFormat = "JWT",
                Name = "Authorization",
                Scheme = "Bearer",
                Type = SecuritySchemeType.ApiKey
            });
            // Applies the Bearer scheme to every documented operation; the empty array means the
            // scheme requires no scopes.
            c.AddSecurityRequirement(new OpenApiSecurityRequirement
            {
                {
                    new OpenApiSecurityScheme
                    {
                        Reference = new OpenApiReference
                        {
                            Type = ReferenceType.SecurityScheme,
                            Id = "Bearer"
                        }
                    },
                    new string[0]
                }
            });
        });

        // Swagger-ui requests
        services.AddHttpClient();

        // Lets Swagger read the Newtonsoft settings, so the documented schemas use the same
        // snake_case names as real responses.
        services.AddSwaggerGenNewtonsoftSupport();
    }

    /// <summary>
    /// The extra parameters are resolved from the service container when the host calls Configure,
    /// so DataChangeLogger and AppConfig must be registered there.
    /// </summary>
    public void Configure(IApplicationBuilder app, IWebHostEnvironment env, DataChangeLogger audit,
        AppConfig appConfig)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        // pull app config
        appConfig.PullConfig();

        // init data audit trail
        audit.InitDataChangeLogger();

        // Routing comes before authentication, authorization and CORS, and UseEndpoints comes
        // after them, so these middlewares can see the selected endpoint.
        app.UseRouting();

        app.UseAuthentication();
        app.UseAuthorization();

        app.UseStaticFiles();
        app.UseCors(_corsPolicy);

        app.UseDefaultFiles();
        app.UseStaticFiles();

        app.UseCustomExceptionHandlerMiddleware();
        app.UseClaimsHandlerMiddleware();

        // RequireCors attaches the policy to every controller endpoint, on top of the
        // pipeline-wide UseCors call.
        app.UseEndpoints(endpoints => { endpoints.MapControllers().RequireCors(_corsPolicy); });

        // The Swagger middlewares sit after UseEndpoints, so they handle only requests that no
        // controller route matched.
        app.UseSwagger();
        app.UseSwaggerUI(c =>
        {
            c.EnableFilter(); // enable fast list search filter input
            c.EnableValidator("https://online.swagger.io/validator");
            c.EnablePersistAuthorization();
            c.EnableTryItOutByDefault();
            c.SwaggerEndpoint("/swagger/v1/swagger.json", "Swagger");
        });
    }

    /// <summary>
    /// Autofac calls this after ConfigureServices. Both types are registered as their own concrete
    /// type, so they can be injected directly without an interface.
    /// </summary>
    public void ConfigureContainer(ContainerBuilder builder)
    {
        // Register concrete types as self for direct injection
        builder.RegisterType<ProcessRuleSetValidation>().AsSelf();
        builder.RegisterType<ResponseBuilder>().AsSelf();
    }
}
