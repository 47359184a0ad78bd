/*
 * Adds Flurl extension methods on Url that attach licence headers: a fixed application id and, for
 * methods that take one, an organization id. Each returns an IFlurlRequest, so it starts the
 * request chain and must come before other request methods.
 */
using Flurl;
using Flurl.Http;

namespace PrisaRel.Client;

public static class PelvetroFlurlExtensions
{
    /// <summary>
    /// Sent as X-Licence-ApplicationId on every request, including sign-in: the ERP tool's
    /// application ("Bellavex Entegrasyon" in the API's application list).
    /// </summary>
    private const string CLIENT_APP_ID = "8013";

    public static IFlurlRequest WithClientAppIdHeader(this Url url)
    {
        return url.WithHeader("X-Licence-ApplicationId", CLIENT_APP_ID);
    }

    public static IFlurlRequest WithOrhanizationIdHeader(this Url url, string organizationId)
    {
        return url.WithHeader("X-Licence-OrganizationId", organizationId);
    }

    /// <summary>
    /// Converts the id with ToString, so 42 is sent as the header value 42.
    /// </summary>
    public static IFlurlRequest WithOrhanizationIdHeader(this Url url, int organizationId)
    {
        return url.WithOrhanizationIdHeader(organizationId.ToString());
    }

    public static IFlurlRequest WithLicenceHeaders(this Url url, string organizationId)
    {
        return url.WithClientAppIdHeader()
            .WithHeader("X-Licence-OrganizationId", organizationId);
    }

    /// <summary>
    /// Passes the int to WithHeader, which writes its text form, so the header value matches the
    /// string overload.
    /// </summary>
    public static IFlurlRequest WithLicenceHeaders(this Url url, int organizationId)
    {
        return url.WithClientAppIdHeader()
            .WithHeader("X-Licence-OrganizationId", organizationId);
    }
}
