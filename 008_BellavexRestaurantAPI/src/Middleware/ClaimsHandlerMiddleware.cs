#region

#region

using Microsoft.AspNetCore.Http;
using Serilog;

#endregion

#endregion

namespace Bellavex.Restaurant.API.Middleware;

public class ClaimsHandlerMiddleware
{
    #region Attribute

    /// <summary>
    /// The next request delegate.
    /// </summary>
    private readonly RequestDelegate _next;

    #endregion

    #region Constructor

    /// <summary>
    /// Creates a new instance of the ClaimsHandlerMiddleware class. This middleware
    /// copies the claims of the authenticated user into the request items.
    /// </summary>
    /// <param name="next">The next request delegate.</param>
    public ClaimsHandlerMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    #endregion

    #region Methods

    /// <summary>Invoke method</summary>
    /// <param name="httpContext">Gelen HTTP isteğinin durumu</param>
    public async Task InvokeAsync(HttpContext httpContext)
    {
        // A missing Authorization header, a failed extraction and the normal path all reach the
        // finally block, so the request always continues down the pipeline.
        try
        {
            var authHeader = httpContext.Request.Headers["Authorization"];
            if (!authHeader.Any())
                return;
            ExtractClaims(httpContext);
        }
        catch (Exception exception)
        {
            // Extraction errors are logged and swallowed. Exceptions from later middleware, raised
            // inside finally, are not caught here.
            Log.Error(exception, "Header handler middleware error");
        }
        finally
        {
            await _next(httpContext);
        }
    }

    /// <summary>Kullanıcı claim'lerini ve istemci IP adresini HttpContext.Items içine aktarır.</summary>
    /// <param name="httpContext">Gelen HTTP isteğinin durumu</param>
    private void ExtractClaims(HttpContext httpContext)
    {
        // This reads HttpContext.User, so it must run after authentication; otherwise every value
        // is null.
        var claims = httpContext.User;
        // Each claim is matched by its exact type name. A missing claim stores null under its key
        // rather than leaving the key absent.
        var clientIdClaim = claims.Claims.FirstOrDefault(c => c.Type == "Id")?.Value;
        var clientFullNameClaim = claims.Claims.FirstOrDefault(c => c.Type == "FullName")?.Value;
        var clientEmailClaim = claims.Claims.FirstOrDefault(c => c.Type == "Email")?.Value;
        var clientAppClientNameClaim = claims.Claims.FirstOrDefault(c => c.Type == "AppClientName")?.Value;
        var clientAppClientIdClaim = claims.Claims.FirstOrDefault(c => c.Type == "AppClientId")?.Value;
        var clientAppClientUuidClaim = claims.Claims.FirstOrDefault(c => c.Type == "AppClientUuid")?.Value;
        var clientDefaultTranslateLanguageId = claims.Claims.FirstOrDefault(c => c.Type == "DefaultTranslateLanguageId")?.Value;
        var clientOrganizationId = claims.Claims.FirstOrDefault(c => c.Type == "OrganizationId")?.Value;

        // All values stay strings, so readers must parse Id, OrganizationId and the language id
        // themselves.
        var clientIp = httpContext.Connection?.RemoteIpAddress?.ToString();

        // Domain Service içinden erişim için bu şekilde eklenmesi uygun olacaktır.
        httpContext.Items["Id"] = clientIdClaim;
        httpContext.Items["FullName"] = clientFullNameClaim;
        httpContext.Items["Email"] = clientEmailClaim;
        httpContext.Items["AppClientName"] = clientAppClientNameClaim;
        httpContext.Items["AppClientId"] = clientAppClientIdClaim;
        httpContext.Items["AppClientUuid"] = clientAppClientUuidClaim;
        httpContext.Items["DefaultTranslateLanguageId"] = clientDefaultTranslateLanguageId;
        httpContext.Items["OrganizationId"] = clientOrganizationId;
        httpContext.Items["ClientIp"] = clientIp;
    }

    #endregion
}
