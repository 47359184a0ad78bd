/*
 * Manages an organization's application licence clients and keeps the local AppClient rows in step
 * with a remote licence service reached through SysLicenseService. Each row carries an
 * IdentityStamp: the encrypted text of organization id, activation key, application id, end date
 * and UUID, joined by '|'. Add and update write the stamp; the read path decrypts it and keeps
 * only rows whose stamp matches their own fields and whose end date is still ahead. Each write
 * validates its input, fetches a service token for the activation key, calls the remote service
 * and saves locally inside a transaction wrapper. It then commits, or on any exception rolls back,
 * logs and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services;

public class AppLicenseClientService
{
    private readonly DbContextFactory _factory;
    private readonly ValidatorManager _validator;
    private readonly AppLicenseClientQuery _querySchema;
    private readonly Crypto _crypto;
    private readonly SysLicenseService _sysLicenseService;
    private readonly IConfiguration _config;
    /// <summary>
    /// Read once in the constructor; when true, the read path returns rows without checking stamps
    /// or end dates.
    /// </summary>
    private bool _clientValidationDisabled;

    public AppLicenseClientService(DbContextFactory factory, ValidatorManager validator,
        AppLicenseClientQuery querySchema, Crypto crypto, SysLicenseService sysLicenseService, IConfiguration config)
    {
        _factory = factory;
        _validator = validator;
        _querySchema = querySchema;
        _crypto = crypto;
        _sysLicenseService = sysLicenseService;
        _config = config;

        // bool.TryParse leaves the field false when the key is missing or is not a boolean text,
        // so stamp checking is on unless configured off.
        bool.TryParse(_config["AppConfig:DisableClientValidation"], out _clientValidationDisabled);
    }

    /// <summary>
    /// Builds the filter step by step on one IQueryable, so the conditions given are combined with
    /// AND and sent to the database as one query.
    /// </summary>
    public async Task<ServiceResult<List<AppLicenseClientDto>>> GetAppLicenseClientAsync(
        AppLicenseClientGetParams prm, int organizationId)
    {
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<AppLicenseClientDto>>();

        var licenseQuery = context.AppClients
            .Where(y => y.Deleted == false && y.OrganizationId == organizationId);

        if (!string.IsNullOrWhiteSpace(prm.ActivationKey))
        {
            // Turns the key text into the licence id; FirstOrDefaultAsync yields 0 when no
            // undeleted licence has that key, and that id is passed to CheckIdError before it is
            // used as a filter.
            int activationKeyId = await context.ApplicationLicences
                .Where(x => x.ActivationKey == prm.ActivationKey && x.Deleted == false)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckIdError(activationKeyId);

            licenseQuery = licenseQuery.Where(x => x.ActivationKeyId == activationKeyId);
        }

        // A zero or negative AppId or SysId, a null Status and a blank ActivationKey each mean no
        // filter on that field.
        if (prm.AppId > 0)
        {
            licenseQuery = licenseQuery.Where(x => x.ApplicationId == prm.AppId);
        }

        if (prm.SysId > 0)
        {
            licenseQuery = licenseQuery.Where(x => x.SysLicenseServiceId == prm.SysId);
        }

        if (prm.Status != null)
        {
            licenseQuery = licenseQuery.Where(x => x.Activate == prm.Status);
        }

        var licensesFromDb = await _querySchema.SelectAppLicenseClient(licenseQuery).ToListAsync();

        // Taken once, so every row in this call is compared against the same moment.
        var now = DateTime.Now;
        if (_clientValidationDisabled == false)
        {
            foreach (var license in licensesFromDb)
            {
                // Rebuilt in the same order and with the same separator as the stamp written by
                // add and update. For example, org 5, key 'AB', app 3 and UUID 'u1' give
                // '5|AB|3|<end date text>|u1'. Any differing field, including the default string
                // form of the end date, makes the comparison fail.
                string plain =
                    license.OrganizationId + "|" +
                    license.ActivationKey + "|" +
                    license.ApplicationId + "|" +
                    license.EndDate + "|" +
                    license.UUID;
                string clientKey = _crypto.Decrypt(license.IdentityStamp);

                // A row is kept only if its stamp matches and its end date is later than now;
                // result.Data is created on the first kept row, so it stays null when none pass.
                if (plain == clientKey && license.EndDate > now)
                {
                    (result.Data ??= new List<AppLicenseClientDto>()).Add(license);
                }
            }
        }
        else
        {
            result.Data = licensesFromDb;
        }

        // Receives null in the checking branch when no row passed, and the full list when checking
        // is disabled.
        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    /// <summary>
    /// Registers the client on the remote licence service first, then uses the id it returns as the
    /// SysLicenseServiceId of the new local row.
    /// </summary>
    public async Task<ServiceResult<ProcessResult>> AddAppLicenseClientAsync(
        AppLicenseClientCreateDto prm, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<AppLicenseClientCreateValidator>(prm));

        using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        var result = new ServiceResult<ProcessResult>();
        try
        {
            var token = await _sysLicenseService.GetSysLicenceServiceTokenAsync(prm.ActivationKey);

            var sysLicenseClientAddResult =
                await _sysLicenseService.AddAppLicenseClient(token.Token, prm.ActivationKey, prm.ApplicationId,
                    prm.UUID);

            // Takes the organization's active licence with prm.ActivationKey, the key the stamp is
            // built from.
            var activationKey = await context.ApplicationLicences
                .Where(_ => _.Deleted == false && _.OrganizationId == organizationId && _.Active == true && _.ActivationKey == prm.ActivationKey)
                .FirstOrDefaultAsync();
            // Looks for an active, undeleted licence of this organization with the given key; the
            // id check that follows guards the record used for ActivationKeyId.
            ProcessCheckManager.CheckGetError(activationKey, default(ErrorTypeEnum));
            ProcessCheckManager.CheckIdError(activationKey!.Id);

            // int.Parse throws if the remote id is not numeric text, and that exception lands in
            // the catch and rolls back. The stamp is sealed from prm's EndDate and UUID, so later
            // reads match only while the row keeps those values.
            AppClient entity = new()
            {
                SysLicenseServiceId = int.Parse(sysLicenseClientAddResult.id),
                ActivationKeyId = activationKey.Id,
                Activate = true,

                Deleted = false,
                ClientName = prm.ClientName,
                CreateDate = prm.CreateDate,
                UpdateDate = prm.UpdateDate,
                EndDate = prm.EndDate,
                OrganizationId = organizationId,
                ApplicationId = prm.ApplicationId,
                UUID = prm.UUID,
                IdentityStamp =
                    _crypto.Encrypt(organizationId + "|" +
                                    prm.ActivationKey + "|" +
                                    prm.ApplicationId + "|" +
                                    prm.EndDate + "|" +
                                    prm.UUID)
            };
            ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(entity));

            // Data is never set here; success is signalled by returning without an exception.
            await transactionWrapper.CommitAsync();
            return result;
        }
        catch (Exception e)
        {
            await transactionWrapper.RollbackAsync();
            Log.Error(e, "AddAppLicenseClientAsync failed with exception");
            throw;
        }
    }

    /// <summary>
    /// Finds the client by remote id, application id and organization, then rewrites its fields and
    /// stamp and saves. Only then does it push status and UUID to the remote service, so a remote
    /// failure rolls back the local save.
    /// </summary>
    public async Task<ServiceResult<ProcessResult>> UpdateAppLicenseClientAsync(AppLicenseClientUpdateDto prm,
        int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<AppLicenseClientUpdateValidator>(prm));

        using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        var result = new ServiceResult<ProcessResult>();

        try
        {
            var entity = await context.AppClients.Where(x =>
                    x.Deleted == false && x.SysLicenseServiceId == prm.SysLicenseId &&
                    x.ApplicationId == prm.ApplicationId &&
                    x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(entity);

            entity!.UUID = prm.UUID;
            entity.ApplicationId = prm.ApplicationId;
            entity.Activate = prm.Status;
            entity.ClientName = prm.ClientName;
            // The stamp keeps the stored EndDate and takes the activation key from prm rather than
            // from the stored row, so both must agree with what the read path rebuilds for the row
            // to stay visible.
            entity.IdentityStamp = _crypto.Encrypt(organizationId + "|" +
                                                   prm.ActivationKey + "|" +
                                                   prm.ApplicationId + "|" +
                                                   entity.EndDate + "|" +
                                                   prm.UUID);

            ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(entity));

            // Runs after the local update, inside the same try, so an exception here still reaches
            // the rollback.
            var sysToken = await _sysLicenseService.GetSysLicenceServiceTokenAsync(prm.ActivationKey);
            await _sysLicenseService.EditAppLicenseClientAsync(sysToken.Token, prm.ActivationKey,
                prm.SysLicenseId,
                prm.Status, prm.UUID);

            await transactionWrapper.CommitAsync();
            return result;
        }
        catch (Exception e)
        {
            Log.Error(e, "UpdateAppLicenseClientAsync failed with exception");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Detaches a device from a client. The remote service is told first; the local row then keeps
    /// its licence and end date but loses its UUID and ClientName.
    /// </summary>
    public async Task<ServiceResult<ProcessResult>> ClearAppLicenseClientAsync(AppLicenseClientDeleteParams prm,
        int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();

        try
        {
            var sysToken = await _sysLicenseService.GetSysLicenceServiceTokenAsync(prm.ActivationKey);

            // Awaited, so a failure on the licence service rolls back the local change.
            await _sysLicenseService.ClearAppLicenseClient(sysToken.Token, prm.ActivationKey, prm.SysLicenseServiceId);

            var result = new ServiceResult<ProcessResult>();
            var entity = await context.AppClients.FirstOrDefaultAsync(_ =>
                _.Deleted == false && _.OrganizationId == organizationId && _.SysLicenseServiceId == prm.SysLicenseServiceId);
            // Passes AppClientNotFound as the error type when no undeleted row of this
            // organization has the given remote id.
            ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.AppClientNotFound);
            // Once the UUID differs from the one sealed in the stamp, the rebuilt text no longer
            // matches, so the read path drops this row unless stamp checking is disabled.
            entity!.UUID = null;
            entity.ClientName = null;
            entity.UpdateDate = DateTime.Now;
            ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(entity));

            await transactionWrapper.CommitAsync();
            return result;
        }
        catch (Exception e)
        {
            Log.Error(e, "ClearAppLicenseClientAsync failed with exception");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }
}
