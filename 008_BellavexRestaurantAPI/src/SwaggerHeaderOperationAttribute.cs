/*
 * Adds two required integer headers, X-Licence-OrganizationId and X-Licence-ApplicationId, to each
 * documented operation, unless the action or its controller class carries
 * SkipLicenceCheckAttribute.
 */
#region

using Bellavex.Restaurant.API.Authorization;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

#endregion

namespace Bellavex.Restaurant.API;

public class SwaggerHeaderOperationAttribute : IOperationFilter
{
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        // Attributes are read with inheritance. If context, MethodInfo or DeclaringType is null,
        // the chain yields null, ?? false applies, and both headers are still added.
        if (
            context
                ?.MethodInfo?.DeclaringType?.GetCustomAttributes(true)
                .Union(context.MethodInfo.GetCustomAttributes(true))
                .OfType<SkipLicenceCheckAttribute>()
                .Any() ?? false
        )
            return;

        // Operations without parameters may have a null list, so one is created before adding.
        operation.Parameters ??= new List<OpenApiParameter>();
        operation.Parameters.Add(
            new OpenApiParameter
            {
                Name = "X-Licence-OrganizationId",
                In = ParameterLocation.Header,
                Required = true,
                Schema = new OpenApiSchema { Type = "integer", Format = "int32" }
            }
        );
        operation.Parameters.Add(
            new OpenApiParameter
            {
                Name = "X-Licence-ApplicationId",
                In = ParameterLocation.Header,
                Required = true,
                Schema = new OpenApiSchema { Type = "integer", Format = "int32" }
            }
        );
    }
}
