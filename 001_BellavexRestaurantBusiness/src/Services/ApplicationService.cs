/*
 * Lists every undeleted application with an Activate flag and the organization's matching clients.
 * Clients are loaded once. For each application, a client is kept only when its decrypted
 * IdentityStamp equals the text rebuilt from organization id, activation key, application id, end
 * date and UUID, and it belongs to that application. Unlike the licence client read path, the end
 * date is not compared with the current time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services;

public class ApplicationService
{
    private readonly DbContextFactory _factory;
    private readonly ApplicationQuery _querySchema;
    private readonly Crypto _crypto;

    public ApplicationService(DbContextFactory factory, Crypto crypto, ApplicationQuery querySchema)
    {
        _factory = factory;
        _crypto = crypto;
        _querySchema = querySchema;
    }

    public async Task<ServiceResult<List<ApplicationDetailDto>>> GetAllAsync(int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        var result = new ServiceResult<List<ApplicationDetailDto>>();
        result.Data = new List<ApplicationDetailDto>();

        await using var context = _factory.CreateDbContext();

        var appSchema = context.Applications
            .Where(x => x.Deleted == false);

        var apps = await _querySchema.SelectDetail(appSchema)
            .ToListAsync();


        var appClientSchema = context.AppClients
            .Where(x => x.OrganizationId == organizationId && x.Deleted == false)
            .AsQueryable();
        // Loaded before the loop, so all clients come from one query and are reused for every
        // application.
        var allAppClients = await _querySchema.SelectAppClient(appClientSchema).ToListAsync();

        ProcessCheckManager.CheckGetAllError(apps);

        foreach (var app in apps)
        {
            app.AppClients = new List<AppClientDto>();
            // Reset for each application: it ends up active only if it is one of the two fixed ids
            // below or has at least one client whose stamp matches.
            app.Activate = false;

            //Must be activated
            if (app.Id == 8000 || app.Id == 8001)
            {
                app.Activate = true;
            }

            foreach (var appClient in allAppClients)
            {
                // Same '|' layout as the stamp written when a client is added or updated, but the
                // key is read through the client's ActivationKey navigation.
                string key =
                    appClient.OrganizationId + "|" +
                    appClient.ActivationKey.ActivationKey + "|" +
                    appClient.ApplicationId + "|" +
                    appClient.EndDate + "|" +
                    appClient.UUID;
                string x = _crypto.Decrypt(appClient.IdentityStamp);

                // A client whose stamp matches but whose ApplicationId differs is skipped here and
                // considered again for its own application.
                if (key == x && app.Id == appClient.ApplicationId)
                {
                    app.Activate = true;
                    app.AppClients.Add(appClient);

                }
            }

            result.Data.Add(app);
        }

        return result;
    }
}
