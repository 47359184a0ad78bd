/*
 * Registers JWT bearer authentication as the default for authenticating, challenging and
 * everything else. AddJwtBearer sets the validation rules, and a second named-options step adds
 * the signing key from AppConfig.
 */
using System;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Bellavex.Restaurant.Business.Config;

namespace Bellavex.Restaurant.Business
{
    public static class AuthenticationConfigurationInjection
    {
        public static void AddAuthenticationConfiguration(
            this IServiceCollection services,
            IConfiguration configuration)
        {
            // All three defaults must stay the literal "Bearer", the scheme name AddJwtBearer
            // registers under. The named options below target that same name, so renaming one
            // without the others would leave them out of step.
            services.AddAuthentication(options =>
                {
                    options.DefaultAuthenticateScheme = "Bearer";
                    options.DefaultChallengeScheme = "Bearer";
                    options.DefaultScheme = "Bearer";
                }) //Default Scheme
                .AddJwtBearer(options =>
                {
                    // SaveToken keeps the raw token in the authentication properties of the
                    // request after it has been validated.
                    options.SaveToken = true;
                    options.RequireHttpsMetadata = false;
                    options.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidateIssuer = false,
                        ValidateAudience = false,
                        ValidateLifetime = true,
                        ClockSkew = TimeSpan.Zero, // remove delay of token when expire
                    };
                });
            // Tokens are checked with the key TokenBuilder signs them with. The options are built at
            // the first request, after Startup has run AppConfig.PullConfig.
            services.AddOptions<JwtBearerOptions>("Bearer").Configure<AppConfig>((options, config) =>
                options.TokenValidationParameters.IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config.JwtSecretKey)));
        }
    }
}
