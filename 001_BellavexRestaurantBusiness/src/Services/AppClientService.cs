/*
 * Manages the application client slots that an organization gets under an activation key, the
 * cashier, waiter and numerator settings of each client, and one system-wide API configuration.
 * Adding or refreshing a licence asks SysLicenseService for the key's end time and its client
 * count per application. It then creates or re-dates client rows in one transaction on a context
 * from DbContextFactory. Each client carries an IdentityStamp, the encrypted text
 * "org|key|app|endDate|uuid", which some reads decrypt and compare with the row's current fields
 * unless DisableClientValidation is set. Devices claim a free slot (a client with no UUID) through
 * the register methods, which also notify the licence service before committing, and most writes
 * end by reading the record back through a query method.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Business.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services
{
  /// <summary>
  /// Every method opens its own context from the factory and disposes it on return, so no context
  /// or tracked entity is kept between calls; the service holds only injected collaborators and one
  /// flag.
  /// </summary>
  public class AppClientService
  {
    private readonly DbContextFactory _factory;
    private readonly ValidatorManager _validator;
    private readonly AppClientQuery _querySchema;
    private readonly Crypto _crypto;
    private readonly IHttpClientFactory _clientFactory;
    private readonly MenuService _menuService;
    private readonly AppClientConfigService _appClientConfigService;
    /// <summary>
    /// True only when AppConfig:DisableClientValidation parses as true; in that case
    /// GetAllClientAsync and UpdateLicenceAsync skip the stamp comparison.
    /// </summary>
    private readonly bool _clientValidationDisabled;
    private readonly SysLicenseService _sysLicenseService;

    public AppClientService(
        DbContextFactory factory,
        ValidatorManager validator,
        AppClientQuery querySchema,
        Crypto crypto,
        IHttpClientFactory clientFactory,
        SysLicenseService sysLicenseService,
        MenuService menuService,
        IConfiguration config,
        AppClientConfigService appClientConfigService)
    {
      _factory = factory;
      _validator = validator;
      _querySchema = querySchema;
      _crypto = crypto;
      _clientFactory = clientFactory;
      _sysLicenseService = sysLicenseService;
      _menuService = menuService;
      _appClientConfigService = appClientConfigService;
      // A missing or unparseable setting makes TryParse leave the flag false, so stamp validation
      // is on by default; the discard drops TryParse's success value.
      _ = bool.TryParse(config["AppConfig:DisableClientValidation"], out _clientValidationDisabled);
    }


    /// <summary>
    /// Lists an organization's non-deleted clients whose licence is active and not deleted,
    /// optionally narrowed by activation key and by application id, where 0 means any application.
    /// With validation on, a client is kept only if its decrypted stamp equals the text rebuilt
    /// from its current fields and its end date is later than the local clock. With validation off,
    /// every queried row is returned, including expired ones. An empty final list raises
    /// AppClientNotFound through CheckGetAllError.
    /// </summary>
    public async Task<ServiceResult<List<AppClientDetailDto>>> GetAllClientAsync(
            int organizationId, AppClientGetAllParams prm)
    {
      ProcessCheckManager.CheckOrganizationIdError(organizationId);
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var result = new ServiceResult<List<AppClientDetailDto>>();

      // WhereIf adds its filter only when its condition is true, so a blank activation key or an
      // ApplicationId of 0 leaves that dimension unfiltered.
      var items = ctx.AppClients
              .Where(x => !x.License.Deleted)
              .Where(x => x.License.Active)
              .Where(x => x.OrganizationId == organizationId)
              .WhereIf(!string.IsNullOrWhiteSpace(prm.ActivationKey), x => x.License.ActivationKey == prm.ActivationKey)
              .WhereIf(prm.ApplicationId != 0, x => x.ApplicationId == prm.ApplicationId)
              .Where(x => x.OrganizationId == organizationId)
              .Where(x => !x.Deleted);

      List<AppClientDetailDto> records = await _querySchema
        .SelectDetail(items).ToListAsync();

      // Starts from an empty list so that the validated branch appends only the records that pass.
      result.Data = new List<AppClientDetailDto>();

      if (!_clientValidationDisabled)
      {
        DateTime nowDate = DateTime.Now;
        foreach (var record in records)
        {
          // Rebuilds the stamp text with the same field order and separators used when it was
          // written. For example, organization 7, key K1, application 3, end-date text E and UUID
          // u1 give "7|K1|3|E|u1". An unregistered client has a null UUID, which concatenates as
          // empty text, so its text ends in "|", the same as the stamp written at creation.
          string matcher = record.OrganizationId.ToString() + "|"
                + record.ActivationKey.ActivationKey + "|" + record.ApplicationId.ToString() + "|"
                + record.EndDate.ToString() + "|" + record.UUID;

          var decryptE = _crypto.Decrypt(record.IdentityStamp);
          // Both conditions must hold: a changed field breaks the string match, and an expired
          // client is dropped even when its stamp still matches.
          if (matcher == decryptE && record.EndDate > nowDate)
          {
            result.Data.Add(record);
          }
        }
      }
      else
        result.Data = records;

      // Throws when no client survives the filtering, so callers never receive an empty success.
      ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.AppClientNotFound);
      return result;
    }


    /// <summary>
    /// Fetches one non-deleted client under an active, non-deleted licence and projects it to the
    /// detail DTO. Passing organizationId scopes both the licence and the client to that
    /// organization; leaving it null finds the id in any organization. No stamp check is applied
    /// here.
    /// </summary>
    public async Task<ServiceResult<AppClientDetailDto>> GetClientAsync(int clientId, int? organizationId = null)
    {
      ProcessCheckManager.CheckIdError(clientId);
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var result = new ServiceResult<AppClientDetailDto>();

      var items = ctx.AppClients
          .Where(x => !x.License.Deleted && x.License.Active)
          .WhereIf(organizationId.HasValue, x => x.License.OrganizationId == organizationId)
          .WhereIf(organizationId.HasValue, x => x.OrganizationId == organizationId)
          .Where(x => x.Id == clientId)
          .Where(x => !x.Deleted);

      var query = _querySchema
          .SelectDetail(items);

      // No match yields null, which CheckGetError turns into AppClientNotFound.
      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.AppClientNotFound);

      return result;
    }

    /// <summary>
    /// Resolves a device UUID to the summary DTO. A blank UUID and a missing row both return null
    /// instead of raising an error, so callers must handle null.
    /// </summary>
    public async Task<AppClientDto> GetClientByUuidAsync(string uuid, int? organizationId = null)
    {
      if (string.IsNullOrWhiteSpace(uuid))
        return null;

      await using var ctx = _factory.CreateDbContext();
      var items = ctx.AppClients
          .Where(x => !x.License.Deleted && x.License.Active)
          .WhereIf(organizationId.HasValue, x => x.License.OrganizationId == organizationId)
          .WhereIf(organizationId.HasValue, x => x.OrganizationId == organizationId)
          .Where(x => x.UUID == uuid)
          .Where(x => !x.Deleted);

      var query = _querySchema
          .SelectSummary(items);
      var result = await query.FirstOrDefaultAsync();

      return result;
    }


    /// <summary>
    /// Frees a client slot by clearing its name and UUID. _RegisterAppClientAsync only picks
    /// clients whose UUID is null, so the slot can then be given to another device. The record is
    /// read back through GetClientAsync with the same organization scope.
    /// </summary>
    public async Task<ServiceResult<AppClientDetailDto>> ClearClientAsync(int clientId, int? organizationId = null)
    {
      ProcessCheckManager.CheckIdError(clientId);

      await using var ctx = _factory.CreateDbContext();

      var record = await ctx.AppClients
              .Where(x => !x.License.Deleted && x.License.Active)
              .WhereIf(organizationId.HasValue, x => x.License.OrganizationId == organizationId)
              .WhereIf(organizationId.HasValue, x => x.OrganizationId == organizationId)
              .Where(x => x.Id == clientId)
              .Where(x => !x.Deleted)
              .FirstOrDefaultAsync();

      ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.AppClientNotFound);

      record.ClientName = null;
      record.UUID = null;
      record.UpdateDate = DateTime.Now;

      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));

      return await GetClientAsync(clientId, organizationId);
    }


    /// <summary>
    /// Renames a client, found with the same licence and organization filters as ClearClientAsync.
    /// Only ClientName and UpdateDate change. The name is not part of the stamp text, so renaming
    /// does not affect stamp validation. Nothing is returned.
    /// </summary>
    public async Task PatchAppClient(int clientId, AppClientPatchDto data, int? organizationId = null)
    {
      ProcessCheckManager.CheckIdError(clientId);

      await using var ctx = _factory.CreateDbContext();

      var record = await ctx.AppClients
              .Where(x => !x.License.Deleted && x.License.Active)
              .WhereIf(organizationId.HasValue, x => x.License.OrganizationId == organizationId)
              .WhereIf(organizationId.HasValue, x => x.OrganizationId == organizationId)
              .Where(x => x.Id == clientId)
              .Where(x => !x.Deleted)
              .FirstOrDefaultAsync();

      ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.AppClientNotFound);

      record.ClientName = data.ClientName;
      record.UpdateDate = DateTime.Now;

      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));
    }


    /// <summary>
    /// Lists an organization's active, non-deleted licences whose end date is later than the
    /// current local time, projected to the licence DTO; an empty list raises LicenceNotFound.
    /// </summary>
    public async Task<ServiceResult<List<ApplicationLicenceDto>>> GetActivationKey(int organizationId)
    {
      PrisarelContext ctx = _factory.CreateDbContext();

      var result = new ServiceResult<List<ApplicationLicenceDto>>();
      DateTime nowDate = DateTime.Now;

      var aktifKeys = ctx.ApplicationLicences
        .Where(x => x.OrganizationId == organizationId)
        .Where(x => !x.Deleted && x.Active)
        .Where(x => x.EndDate > nowDate)
        .AsQueryable();

      var items = _querySchema.SelectApplicationLicence(aktifKeys);

      result.Data = await items.ToListAsync();
      ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.LicenceNotFound);

      return result;
    }

    /// <summary>
    /// Creates the licence row for a new activation key on the caller's context, so it joins the
    /// caller's transaction. The duplicate check has no organization filter: a key held by any
    /// organization in a non-deleted licence raises LicenceConflict, while a key whose earlier
    /// licence was soft-deleted can be added again. The value returned by AddAsyncExt supplies the
    /// Id that new clients use as ActivationKeyId.
    /// </summary>
    private async Task<ApplicationLicence> _AddApplicationLicence(AppClientCreateDto data, int organizationId, DateTimeOffset endDate, PrisarelContext ctx)
    {
      var checkEx = await ctx.ApplicationLicences
          .Where(x => x.ActivationKey == data.ActivationKey)
          .Where(x => !x.Deleted).FirstOrDefaultAsync();

      if (checkEx != null)
      {
        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceConflict);
      }

      ApplicationLicence model = new()
      {
        ActivationKey = data.ActivationKey,
        Deleted = false,
        CreateDate = DateTime.Now,
        UpdateDate = DateTime.Now,
        EndDate = endDate.DateTime,
        Active = true,
        OrganizationId = organizationId,
      };

      var licence = await ctx.AddAsyncExt(model);
      ProcessCheckManager.CheckSaveError(licence);

      return licence;
    }

    /// <summary>
    /// Moves this organization's non-deleted licence for the key to a new end date and returns its
    /// Id. A key held only by another organization, or only by a deleted licence, is not found and
    /// raises LicenceNotFound.
    /// </summary>
    private async Task<int> _UpdateApplicationLicence(AppClientCreateDto data, int organizationId, DateTimeOffset endDate, PrisarelContext ctx)
    {
      var licence = await ctx.ApplicationLicences
          .Where(x => x.OrganizationId == organizationId)
          .Where(x => !x.Deleted)
          .Where(x => x.ActivationKey == data.ActivationKey)
          .FirstOrDefaultAsync();

      ProcessCheckManager.CheckGetError(licence, ErrorTypeEnum.LicenceNotFound);

      licence.EndDate = endDate.DateTime;
      licence.UpdateDate = DateTime.Now;

      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(licence));

      return licence.Id;
    }

    /// <summary>
    /// Removes an organization's licence for a key in one transaction. The licence itself is
    /// soft-deleted by setting Deleted, while the related cashier, waiter and numerator configs and
    /// the non-deleted client rows are removed outright. Any failure is logged, rolled back and
    /// rethrown, so the caller still sees the original exception.
    /// </summary>
    public async Task<ProcessResult> DeleteLicence(
            int organizationId, AppClientDeleteDto data)
    {
      ProcessCheckManager.CheckOrganizationIdError(organizationId);
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var lic = await ctx.ApplicationLicences
                .Where(x => x.ActivationKey == data.ActivationKey)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => !x.Deleted)
                .FirstOrDefaultAsync();

        // Raises LicenceNotFound when this organization has no undeleted licence with the key; the
        // lines below dereference lic and depend on this check.
        ProcessCheckManager.RaiseConditionalError(lic == null, ErrorTypeEnum.LicenceNotFound);

        lic.Deleted = true;
        await ctx.UpdateAsyncExt(lic);

        // Clients are matched by the licence row's Id, not by the key text, so only clients
        // attached to this exact licence are removed.
        var clients = await ctx.AppClients
            .Where(x => x.OrganizationId == organizationId)
            .Where(x => x.ActivationKeyId == lic.Id)
            .Where(x => !x.Deleted)
            .ToListAsync();

        (await ctx.PelvetroCashierConfigs
                .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Cashier)
                .Where(x => x.AppClient.License.Id == lic.Id)
                .ToListAsync())
                .ForEach(x => ctx.Remove(x));

        (await ctx.PelvetroWaiterConfigs
                .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Waiter)
                .Where(x => x.AppClient.License.Id == lic.Id)
                .ToListAsync())
                .ForEach(x => ctx.Remove(x));

        (await ctx.PelvetroNumeratorConfigs
                .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Numerator)
                .Where(x => x.AppClient.License.Id == lic.Id)
                .ToListAsync())
                .ForEach(x => ctx.Remove(x));

        // Each config query above is limited to its own application id and to this licence, and
        // its rows are marked for removal with ctx.Remove; the clients are marked next.
        ctx.RemoveRange(clients);

        // SaveChangesAsync writes the tracked removals, and its affected-row count goes to
        // CheckDeleteError before the commit.
        ProcessCheckManager.CheckDeleteError(await ctx.SaveChangesAsync());
        await tx.CommitAsync();

        return ProcessResult.Success();
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not delete license");
        await tx.RollbackAsync();
        throw;
      }
    }



    /// <summary>
    /// Refreshes a licence from the licence service. It validates the input, reads the key's end
    /// time and client counts, moves the licence's end date, then re-dates and re-stamps the
    /// organization's clients under that licence. For each listed application, the number of
    /// clients that pass the stamp check must equal the service's ClientCount. For example, a count
    /// of 3 with only 2 valid cashier clients raises LicenceConfigNotEquals and rolls everything
    /// back. On success the clients are returned through GetAllClientAsync, filtered by the key.
    /// </summary>
    public async Task<ServiceResult<List<AppClientDetailDto>>> UpdateLicenceAsync(AppClientCreateDto data, int organizationId)
    {
      ProcessCheckManager.CheckOrganizationIdError(organizationId);
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        ProcessCheckManager.CheckValidation(_validator.Validate<AppClientCreateValidator>(data));

        var applications = await _sysLicenseService.GetApplicationForKey(data.ActivationKey);
        // LastUsageTime is taken as whole seconds since the Unix epoch, so a value of 86400 gives
        // one day after the epoch at offset zero.
        var endDate = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(applications.LastUsageTime));
        // The licence is updated first because its Id selects the clients below; if the licence is
        // missing, the error is raised before any client is touched.
        var activationKeyId = await _UpdateApplicationLicence(data, organizationId, endDate, ctx);

        var oldClient = await ctx.AppClients
            .Include(x => x.License)
            .Where(x => x.License.OrganizationId == organizationId)
            .Where(x => !x.License.Deleted && x.License.Active)
            .Where(x => x.ActivationKeyId == activationKeyId)
            .Where(x => x.OrganizationId == organizationId)
            .Where(x => !x.Deleted)
            .ToListAsync();

        var clients = new List<AppClient>();

        // Only clients whose decrypted stamp matches their current fields are counted and updated.
        // Unlike GetAllClientAsync, there is no end-date test here, so expired clients can still
        // be renewed.
        if (!_clientValidationDisabled)
        {
          foreach (var item in oldClient)
          {
            // Same field order as in GetAllClientAsync, but the key comes from the loaded License
            // entity, which is why the query uses Include.
            var matcher = item.OrganizationId.ToString() + "|" + item.License.ActivationKey + "|" + item.ApplicationId.ToString() + "|" + item.EndDate.ToString() + "|" + item.UUID;
            var decryptE = _crypto.Decrypt(item.IdentityStamp);
            if (matcher == decryptE)
            {
              clients.Add(item);
            }
          }
        }
        else
        {
          clients = oldClient;
        }

        // Entries with an application id of 0 or less are skipped. Clients of applications the
        // service does not list stay in the list unchanged.
        foreach (SysAddonCountDto addon in applications.AddonCount.Where(x => x.ApplicationIdAsInt > 0))
        {
          var appId = addon.ApplicationIdAsInt;
          var desiredList = clients.Where(x => x.ApplicationId == appId).ToList();

          // The counts must be exactly equal, so having more valid clients than the service allows
          // also fails.
          if (desiredList.Count == addon.ClientCount)
          {
            foreach (var item in desiredList)
            {
              item.EndDate = endDate.DateTime;
              item.UpdateDate = DateTime.Now;
              // The new stamp uses the new end date, so it has to be written together with
              // EndDate. The existing UUID is kept, and a null UUID again leaves the stamp ending
              // in "|".
              item.IdentityStamp = _crypto.Encrypt(organizationId.ToString() + "|" + data.ActivationKey + "|" + appId.ToString() + "|" + endDate.DateTime.ToString() + "|" + item.UUID);
            }
          }
          else
          {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceConfigNotEquals);
          }
        }

        // Saves every client in the list in one range update, including those not touched by the
        // loop.
        ProcessCheckManager.CheckRangeUpdateError(await ctx.UpdateRangeAsyncExt(clients));
        await tx.CommitAsync();

        // The read-back runs on a separate context after the commit and returns only the clients
        // that pass GetAllClientAsync's checks.
        return await GetAllClientAsync(organizationId, new AppClientGetAllParams() { ActivationKey = data.ActivationKey });
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not update licence");
        await tx.RollbackAsync();
        throw;
      }
    }


    /// <summary>
    /// Public entry for creating a licence. The new context is handed to _AddAppClientsAsync, which
    /// owns the transaction. Its returned value is not used; the response is a fresh
    /// GetAllClientAsync read filtered by the new key.
    /// </summary>
    public async Task<ServiceResult<List<AppClientDetailDto>>> AddAppClients(AppClientCreateDto data, int organizationId)
    {
      await using PrisarelContext context = _factory.CreateDbContext();
      await _AddAppClientsAsync(data, organizationId, context);
      return await GetAllClientAsync(organizationId, new AppClientGetAllParams() { ActivationKey = data.ActivationKey });
    }

    /// <summary>
    /// Creates the licence, one unregistered client for each purchased slot, and the default
    /// cashier, waiter and numerator configs, all on the given context under one transaction. A
    /// null context raises through CheckContextError before any transaction is opened.
    /// </summary>
    private async Task<ServiceResult<AppClient>> _AddAppClientsAsync(AppClientCreateDto data, int organizationId, PrisarelContext ctx = null)
    {
      ProcessCheckManager.CheckOrganizationIdError(organizationId);
      ProcessCheckManager.CheckContextError(ctx);

      var tx = ctx.BeginTransactionWrapper();
      var result = new ServiceResult<AppClient>();

      try
      {
        ProcessCheckManager.CheckValidation(_validator.Validate<AppClientCreateValidator>(data));

        List<AppClient> appClients = new();

        var applications = await _sysLicenseService.GetApplicationForKey(data.ActivationKey);
        // Same conversion as in UpdateLicenceAsync; every client created below shares this end
        // date.
        var endDate = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(applications.LastUsageTime));
        var licence = await _AddApplicationLicence(data, organizationId, endDate, ctx);

        // Each application the service lists gets ClientCount new rows. For example, counts of 2
        // for application 3 and 1 for application 5 give three clients; entries with ids of 0 or
        // less add none.
        foreach (SysAddonCountDto addon in applications.AddonCount.Where(x => x.ApplicationIdAsInt > 0))
        {
          var appId = addon.ApplicationIdAsInt;

          for (int i = 0; i < addon.ClientCount; i++)
          {
            AppClient ap = new AppClient()
            {
              OrganizationId = organizationId,
              ActivationKeyId = licence.Id,
              ApplicationId = appId,
              ClientName = "Bellavex",
              Activate = true,
              CreateDate = DateTime.Now,
              UpdateDate = DateTime.Now,
              EndDate = endDate.DateTime,
              IdentityStamp = _crypto.Encrypt(organizationId.ToString() + "|" + data.ActivationKey + "|" + appId.ToString() + "|" + endDate.DateTime.ToString() + "|"),
            };
            appClients.Add(ap);
          }
        }

        // The clients are stored before the default configs are added on the same context and
        // transaction.
        ProcessCheckManager.CheckSaveError(await ctx.AddRangeAsyncExt(appClients));

        await _appClientConfigService.AddCashierDefaultConfigsAsync(organizationId, data.ActivationKey, ctx);
        await _appClientConfigService.AddWaiterDefaultConfigsAsync(organizationId, data.ActivationKey, ctx);
        await _appClientConfigService.AddNumeratorDefaultConfigsAsync(organizationId, data.ActivationKey, ctx);

        // The commit comes only after the clients and all three config sets are in place; any
        // exception rolls back the licence row as well.
        await tx.CommitAsync();
        return result;
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not add application clients");
        await tx.RollbackAsync();
        throw;
      }
    }


    /// <summary>
    /// Returns the waiter config of the non-deleted waiter client with this UUID under an active
    /// licence. If the stored MenuId is null, the returned DTO gets the organization's default
    /// menu; nothing is saved back.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> GetWaiterConfig(string uid)
    {
      var result = new ServiceResult<PelvetroWaiterConfigDto>();

      await using var context = _factory.CreateDbContext();
      var query = _querySchema
              .SelectPelvetroWaiterConfig(context.PelvetroWaiterConfigs.Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
                      .Where(x => !x.AppClient.Deleted)
                      .Where(x => x.AppClient.UUID == uid)
                      .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Waiter));

      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.RaiseConditionalError(result.Data == null, ErrorTypeEnum.ApplicationConfigNotFound);

      if (result.Data.MenuId == null)
      {
        result.Data.MenuId = await _menuService.GetDefaultOrganizationMenuId(result.Data.OrganizationId);
      }

      return result;
    }

    /// <summary>
    /// Assigns a device to the first free slot of the given application: a non-deleted, activated
    /// client with no UUID under an active licence of this organization. The input is validated
    /// before the context and transaction are opened. If no slot is free, DeviceNotLimitedLicence
    /// is raised.
    /// </summary>
    private async Task _RegisterAppClientAsync(AppClientRegistrationDto data, int applicationId, int organizationId)
    {
      ProcessCheckManager.CheckOrganizationIdError(organizationId);
      ProcessCheckManager.CheckValidation(_validator.Validate<AppClientRegistrationDtoValidator>(data));

      await using PrisarelContext ctx = _factory.CreateDbContext();
      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var appClient = await ctx.AppClients
                .Include(x => x.License)
                .Where(x => !x.License.Deleted)
                .Where(x => x.License.Active)
                .Where(x => x.License.OrganizationId == organizationId)
                .Where(x => !x.Deleted)
                .Where(x => x.Activate)
                .Where(x => x.UUID == null)
                .Where(x => x.ApplicationId == applicationId)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(appClient, ErrorTypeEnum.DeviceNotLimitedLicence);

        var licence = appClient.License;
        ProcessCheckManager.CheckGetError(licence);

        appClient.ClientName = data.ClientName;
        appClient.UUID = data.UUID;
        // The stamp is rebuilt with the device UUID and the client's existing end date, so later
        // stamp checks pass for this device.
        var licenceMatch = organizationId.ToString() + "|" + licence.ActivationKey + "|" + appClient.ApplicationId.ToString() + "|" + appClient.EndDate.ToString() + "|" + data.UUID;
        appClient.IdentityStamp = _crypto.Encrypt(licenceMatch);

        ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(appClient));

        // The licence service is called after the local update but before the commit, so a failing
        // token or edit request rolls back the slot assignment. The edit call needs the token from
        // the first call and the client's SysLicenseServiceId.
        var tokenResponse = await _sysLicenseService.GetSysLicenceServiceTokenAsync(licence.ActivationKey);
        await _sysLicenseService.EditAppLicenseClientAsync(tokenResponse.Token, licence.ActivationKey, appClient.SysLicenseServiceId, true, data.UUID);

        await tx.CommitAsync();
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not register application");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Moves an existing client to a new device UUID and re-stamps it, keeping its name. The client
    /// is looked up by id alone, with no organization or application filter. As in registration,
    /// the licence service is told about the new UUID before the commit.
    /// </summary>
    private async Task _PatchAppClientRegistrationAsync(int appClientId, AppClientRegistrationPatchDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var appClient = await ctx.AppClients
                .Include(x => x.License)
                .Where(x => !x.License.Deleted)
                .Where(x => x.License.Active)
                .Where(x => x.Id == appClientId)
                .Where(x => !x.Deleted)
                .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(appClient, ErrorTypeEnum.AppClientNotFound);

        var licence = appClient.License;
        ProcessCheckManager.CheckGetError(licence);

        appClient.UUID = data.UUID;
        var licenceMatch = appClient.OrganizationId.ToString() + "|" + licence.ActivationKey + "|" + appClient.ApplicationId.ToString() + "|" + appClient.EndDate.ToString() + "|" + data.UUID;
        appClient.IdentityStamp = _crypto.Encrypt(licenceMatch);

        ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(appClient));

        var tokenResponse = await _sysLicenseService.GetSysLicenceServiceTokenAsync(licence.ActivationKey);
        await _sysLicenseService.EditAppLicenseClientAsync(tokenResponse.Token, licence.ActivationKey, appClient.SysLicenseServiceId, true, data.UUID);

        await tx.CommitAsync();
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not patch app client registration");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Registers a waiter device, then returns its config looked up by the new UUID.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> RegisterWaiterAsync(AppClientRegistrationDto data, int organizationId)
    {
      await _RegisterAppClientAsync(data, ApplicationDataSet.Ids.Waiter, organizationId);
      var config = await GetWaiterConfig(data.UUID);
      return config;
    }

    /// <summary>
    /// The read-back is by UUID through GetWaiterConfig, which finds a config only when the patched
    /// client is a waiter client.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> PatchWaiterRegistrationAsync(int appClientId, AppClientRegistrationPatchDto data)
    {
      await _PatchAppClientRegistrationAsync(appClientId, data);
      var config = await GetWaiterConfig(data.UUID);
      return config;
    }

    /// <summary>
    /// Reads a waiter config by client id. Unlike GetWaiterConfig, it does not filter on the client
    /// being non-deleted or on its application id. A null MenuId is filled from the default menu of
    /// the organization found on the client row.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> GetWaiterConfigAsync(int clientId)
    {
      await using var ctx = _factory.CreateDbContext();
      var result = new ServiceResult<PelvetroWaiterConfigDto>();
      var query = _querySchema
              .SelectPelvetroWaiterConfig(ctx.PelvetroWaiterConfigs.Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
                      .Where(x => x.AppClientId == clientId));

      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ApplicationConfigNotFound);

      if (result.Data.MenuId == null)
      {
        var orgId = await ctx.AppClients.Where(x => x.Id == clientId).Select(x => x.OrganizationId).FirstOrDefaultAsync();
        result.Data.MenuId = await _menuService.GetDefaultOrganizationMenuId(orgId);
      }

      return result;
    }

    /// <summary>
    /// Overwrites every editable waiter setting from the validated update DTO, including
    /// HideServingDrawer, which the patch variant leaves alone. After the commit, the read-back
    /// uses the AppClientId of the entity returned by UpdateAndLogChangesAsync.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> UpdateWaiterConfigAsync(
        int id, PelvetroWaiterConfigUpdateDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();
      var result = new ServiceResult<PelvetroWaiterConfig>();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroWaiterConfigUpdateValidator>(data));

        var record = await ctx.PelvetroWaiterConfigs
            .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
            .Where(x => x.AppClientId == id)
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

        record.MenuId = data.MenuId;
        record.WaiterId = data.WaiterId;
        record.OrderAutoSend = data.OrderAutosend;
        record.HideServingDrawer = data.HideServingDrawer;
        record.PushNotificationToken = data.PushNotificationToken;
        record.IsCancelNoteMandatoryForOrder = data.IsCancelNoteMandatoryForOrder;
        record.IsCancelNoteMandatoryForOrderProduct = data.IsCancelNoteMandatoryForOrderProduct;
        record.IsNamedModuleActive = data.IsNamedModuleActive;

        result.Data = await ctx.UpdateAndLogChangesAsync(record);

        ProcessCheckManager.CheckUpdateError(result.Data);

        await tx.CommitAsync();
        return await GetWaiterConfigAsync(result.Data.AppClientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not update waiter client app config");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Device-side waiter update keyed by UUID. It sets the listed settings without running a
    /// validator and does not touch HideServingDrawer. The read-back goes through
    /// GetWaiterConfigAsync by client id.
    /// </summary>
    public async Task<ServiceResult<PelvetroWaiterConfigDto>> PatchWaiterConfigAsync(
        string uid, PelvetroWaiterConfigPatchDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var result = new ServiceResult<PelvetroWaiterConfig>();

        var record = await ctx.PelvetroWaiterConfigs
            .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
            .Where(x => x.AppClient.UUID == uid && !x.AppClient.Deleted)
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

        record.MenuId = data.MenuId;
        record.WaiterId = data.WaiterId;
        record.OrderAutoSend = data.OrderAutosend;
        record.PushNotificationToken = data.PushNotificationToken;
        record.IsCancelNoteMandatoryForOrder = data.IsCancelNoteMandatoryForOrder;
        record.IsCancelNoteMandatoryForOrderProduct = data.IsCancelNoteMandatoryForOrderProduct;
        record.IsNamedModuleActive = data.IsNamedModuleActive;

        result.Data = await ctx.UpdateAndLogChangesAsync(record);
        ProcessCheckManager.CheckUpdateError(result.Data);

        await tx.CommitAsync();
        return await GetWaiterConfigAsync(result.Data.AppClientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not patch waiter client app config");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Returns the first API config flagged SystemDefined, or raises ApplicationConfigNotFound if
    /// there is none; the setters and the update below find their record the same way.
    /// </summary>
    public async Task<ServiceResult<PelvetroApiConfig>> GetSystemDefinedApiConfigAsync()
    {
      var result = new ServiceResult<PelvetroApiConfig>();
      await using var ctx = _factory.CreateDbContext();
      result.Data = await ctx.PelvetroApiConfigs.Where(x => x.SystemDefined).FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ApplicationConfigNotFound);
      return result;
    }

    /// <summary>
    /// Writes only SystemDefinedOrganizationId on the system-defined API config.
    /// </summary>
    public async Task SetOrganizationForSystemDefinedApiConfigAsync(int organizationId)
    {
      await using var ctx = _factory.CreateDbContext();
      var record = await ctx.PelvetroApiConfigs
                .Where(x => x.SystemDefined == true)
                .FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

      record.SystemDefinedOrganizationId = organizationId;
      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));
    }

    /// <summary>
    /// Same lookup and error as the organization setter above; only SystemDefinedCompanyId changes.
    /// </summary>
    public async Task SetCompanyForSystemDefinedApiConfigAsync(int companyId)
    {
      await using var ctx = _factory.CreateDbContext();
      var record = await ctx.PelvetroApiConfigs
          .Where(x => x.SystemDefined)
          .FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

      record.SystemDefinedCompanyId = companyId;
      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));
    }

    /// <summary>
    /// Updates the system-defined API config. The currency unit must exist, otherwise
    /// CurrencyUnitNotFound is raised. Its Code is copied into CurrencyUnitCode, so the stored code
    /// is the one the unit had at update time. The unit is read without tracking because it is not
    /// modified.
    /// </summary>
    public async Task<ServiceResult<PelvetroApiConfig>> UpdateSystemDefinedApiConfigAsync(PelvetroApiConfigUpdateDto data)
    {
      await using var ctx = _factory.CreateDbContext();

      var record = await ctx.PelvetroApiConfigs.Where(x => x.SystemDefined).FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

      CurrencyUnit currencyUnit = await ctx.CurrencyUnits.AsNoTracking().Where(x => x.Id == data.CurrencyUnitId).FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(currencyUnit, ErrorTypeEnum.CurrencyUnitNotFound);

      record.CurrencyUnitId = data.CurrencyUnitId;
      record.CurrencyUnitCode = currencyUnit.Code;
      record.CentralApi = data.CentralApi;
      record.ErrorMessageLanguageCode = data.ErrorMessageLanguageCode;

      ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));
      return await GetSystemDefinedApiConfigAsync();
    }

    /// <summary>
    /// Cashier counterpart of GetWaiterConfig: matches a non-deleted cashier client by UUID and
    /// fills a null MenuId in the returned DTO with the organization's default menu.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> GetCashierConfigAsync(string uid)
    {
      var result = new ServiceResult<PelvetroCashierConfigDto>();

      await using var context = _factory.CreateDbContext();
      var query = _querySchema.SelectPelvetroCashierConfig(context.PelvetroCashierConfigs
              .Where(x => x.AppClient.UUID == uid)
              .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
              .Where(x => !x.AppClient.Deleted)
              .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Cashier));

      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(result.Data,
              ErrorTypeEnum.ApplicationConfigNotFound);

      if (result.Data.MenuId == null)
      {
        result.Data.MenuId = await _menuService.GetDefaultOrganizationMenuId(result.Data.OrganizationId);
      }

      return result;
    }

    /// <summary>
    /// Registers a cashier device, then reads its config back by UUID; the cashier filter in
    /// GetCashierConfigAsync ties the result to the assigned slot.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> RegisterCashierAsync(AppClientRegistrationDto data, int organizationId)
    {
      await _RegisterAppClientAsync(data, ApplicationDataSet.Ids.Cashier, organizationId);
      return await GetCashierConfigAsync(data.UUID);
    }

    /// <summary>
    /// The patched client may belong to any application; the read-back finds a config only when it
    /// is a cashier client.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> PatchCashierRegistrationAsync(int appClientId, AppClientRegistrationPatchDto data)
    {
      await _PatchAppClientRegistrationAsync(appClientId, data);
      return await GetCashierConfigAsync(data.UUID);
    }



    /// <summary>
    /// Same as the UUID overload but keyed by client id. A missing config raises
    /// ApplicationConfigNotFound through RaiseConditionalError before MenuId is read.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> GetCashierConfigAsync(int clientId)
    {
      var result = new ServiceResult<PelvetroCashierConfigDto>();

      await using var context = _factory.CreateDbContext();
      var query = _querySchema.SelectPelvetroCashierConfig(context.PelvetroCashierConfigs
              .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
              .Where(x => !x.AppClient.Deleted)
              .Where(x => x.AppClientId == clientId)
              .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Cashier));

      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.RaiseConditionalError(result.Data == null, ErrorTypeEnum.ApplicationConfigNotFound);

      if (result.Data.MenuId == null)
      {
        result.Data.MenuId = await _menuService.GetDefaultOrganizationMenuId(result.Data.OrganizationId);
      }

      return result;
    }

    /// <summary>
    /// Replaces all cashier settings from the validated DTO and saves through UpdateAsyncExt rather
    /// than UpdateAndLogChangesAsync. Both the config lookup and the read-back use the client id.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> UpdateCashierConfigAsync(
        int clientId, PelvetroCashierConfigUpdateDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();

      var tx = ctx.BeginTransactionWrapper();
      try
      {
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroCashierConfigUpdateValidator>(data));

        var record = await ctx.PelvetroCashierConfigs
                .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
                .Where(x => x.AppClientId == clientId)
                .FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

        record.MenuId = data.MenuId;
        record.Editable = data.Editable;
        record.CallerIdUrl = data.CalleridUrl;
        record.CallerIdStatus = data.CalleridStatus;
        record.OrderAutoClose = data.OrderAutoclose;
        record.HideServingDrawer = data.HideServingDrawer;
        record.OrderAutoPrint = data.OrderAutoprint;
        record.OrderAutoSend = data.OrderAutosend;
        record.KioskModeEnabled = data.KioskModeEnabled;
        record.SendOrderLogout = data.SendOrderLogout;
        record.IsCancelNoteMandatoryForOrder = data.IsCancelNoteMandatoryForOrder;
        record.IsCancelNoteMandatoryForOrderProduct = data.IsCancelNoteMandatoryForOrderProduct;
        record.IsTableOrderModuleActive = data.IsTableOrderModuleActive;
        record.IsPacketOrderModuleActive = data.IsPacketOrderModuleActive;
        record.IsComeGetModuleActive = data.IsComeGetModuleActive;
        record.IsSelfServiceModuleActive = data.IsSelfServiceModuleActive;
        record.IsNamedModuleActive = data.IsNamedModuleActive;
        ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));

        await tx.CommitAsync();
        return await GetCashierConfigAsync(clientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not update cashier config");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Device-side cashier update keyed by UUID, with no validator. Only the assigned fields
    /// change, so Editable, HideServingDrawer, auto print, kiosk mode, send-order logout and the
    /// self-service and named module flags keep their stored values.
    /// </summary>
    public async Task<ServiceResult<PelvetroCashierConfigDto>> PatchCashierConfigAsync(
        string uid, PelvetroCashierConfigPatchDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();
      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var result = new ServiceResult<PelvetroCashierConfig>();

        var record = await ctx.PelvetroCashierConfigs
            .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
            .Where(x => x.AppClient.UUID == uid && !x.AppClient.Deleted)
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

        record.MenuId = data.MenuId;
        record.CallerIdStatus = data.CalleridStatus;
        record.CallerIdUrl = data.CalleridUrl;

        record.OrderAutoClose = data.OrderAutoclose;
        record.OrderAutoSend = data.OrderAutosend;
        record.IsCancelNoteMandatoryForOrder = data.IsCancelNoteMandatoryForOrder;
        record.IsCancelNoteMandatoryForOrderProduct = data.IsCancelNoteMandatoryForOrderProduct;
        record.IsTableOrderModuleActive = data.IsTableOrderModuleActive;
        record.IsPacketOrderModuleActive = data.IsPacketOrderModuleActive;
        record.IsComeGetModuleActive = data.IsComeGetModuleActive;


        result.Data = await ctx.UpdateAndLogChangesAsync(record);
        ProcessCheckManager.CheckUpdateError(result.Data);
        await tx.CommitAsync();
        return await GetCashierConfigAsync(result.Data.AppClientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not patch cashier client app config");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Both public overloads delegate to the shared lookup, one passing a UUID and the other a
    /// client id.
    /// </summary>
    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> GetPelvetroNumeratorConfigAsync(string uuid)
    {
      return await _GetPelvetroNumeratorConfigAsync(uuid);
    }

    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> GetPelvetroNumeratorConfigAsync(int appClientId)
    {
      return await _GetPelvetroNumeratorConfigAsync(null, appClientId);
    }

    /// <summary>
    /// At least one key is required; if both are blank or missing, DataValidationFailed is raised.
    /// When both are given, both filters apply and the config must match both. Only non-deleted
    /// numerator clients under an active licence match, and no MenuId defaulting happens here.
    /// </summary>
    private async Task<ServiceResult<PelvetroNumeratorConfigDto>> _GetPelvetroNumeratorConfigAsync(string uuid = null, int? appClientId = null)
    {
      ProcessCheckManager.RaiseConditionalError(string.IsNullOrWhiteSpace(uuid) && !appClientId.HasValue, ErrorTypeEnum.DataValidationFailed);
      var result = new ServiceResult<PelvetroNumeratorConfigDto>();
      await using var context = _factory.CreateDbContext();
      var query = _querySchema.SelectPelvetroNumeratorConfig(context.PelvetroNumeratorConfigs
              .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
              .Where(x => !x.AppClient.Deleted)
              .WhereIf(appClientId.HasValue, x => x.AppClientId == appClientId)
              .WhereIf(!string.IsNullOrWhiteSpace(uuid), x => x.AppClient.UUID == uuid)
              .Where(x => x.AppClient.ApplicationId == ApplicationDataSet.Ids.Numerator));
      result.Data = await query.FirstOrDefaultAsync();
      ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ApplicationConfigNotFound);
      return result;
    }

    /// <summary>
    /// Registers a numerator device, then reads its config back by UUID.
    /// </summary>
    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> RegisterNumeratorAsync(AppClientRegistrationDto data, int organizationId)
    {
      await _RegisterAppClientAsync(data, ApplicationDataSet.Ids.Numerator, organizationId);
      return await GetPelvetroNumeratorConfigAsync(data.UUID);
    }

    /// <summary>
    /// The read-back by UUID finds a config only when the patched client is a numerator client.
    /// </summary>
    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> PatchNumeratorRegistrationAsync(int appClientId, AppClientRegistrationPatchDto data)
    {
      await _PatchAppClientRegistrationAsync(appClientId, data);
      return await GetPelvetroNumeratorConfigAsync(data.UUID);
    }

    /// <summary>
    /// Replaces the three order-inclusion flags and Editable from the validated DTO; both the
    /// lookup and the read-back use the client id.
    /// </summary>
    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> UpdateNumeratorConfigAsync(
        int clientId, PelvetroNumeratorConfigUpdateDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();
      var tx = ctx.BeginTransactionWrapper();
      try
      {
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroNumeratorConfigUpdateValidator>(data));

        var record = await ctx.PelvetroNumeratorConfigs
                .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
                .Where(x => x.AppClientId == clientId)
                .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);
        record.IsIncludePacketOrder = data.IsIncludePacketOrder;
        record.IsIncludeComeGetItOrder = data.IsIncludeComeGetItOrder;
        record.IsIncludeServeOrder = data.IsIncludeServeOrder;
        record.Editable = data.Editable;
        ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(record));

        await tx.CommitAsync();
        return await GetPelvetroNumeratorConfigAsync(clientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not update numerator client app config");
        await tx.RollbackAsync();
        throw;
      }
    }

    /// <summary>
    /// Device-side numerator update keyed by UUID. Only the three inclusion flags change, Editable
    /// keeps its value, and the change is saved through UpdateAndLogChangesAsync.
    /// </summary>
    public async Task<ServiceResult<PelvetroNumeratorConfigDto>> PatchNumeratorConfigAsync(
        string uid, PelvetroNumeratorConfigPatchDto data)
    {
      await using PrisarelContext ctx = _factory.CreateDbContext();
      var tx = ctx.BeginTransactionWrapper();
      try
      {
        var result = new ServiceResult<PelvetroNumeratorConfig>();

        var record = await ctx.PelvetroNumeratorConfigs
            .Where(x => !x.AppClient.License.Deleted && x.AppClient.License.Active)
            .Where(x => x.AppClient.UUID == uid && !x.AppClient.Deleted)
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.ApplicationConfigNotFound);

        record.IsIncludeServeOrder = data.IsIncludeServeOrder;
        record.IsIncludeComeGetItOrder = data.IsIncludeComeGetItOrder;
        record.IsIncludePacketOrder = data.IsIncludePacketOrder;

        result.Data = await ctx.UpdateAndLogChangesAsync(record);
        ProcessCheckManager.CheckUpdateError(result.Data);

        await tx.CommitAsync();
        return await GetPelvetroNumeratorConfigAsync(result.Data.AppClientId);
      }
      catch (Exception e)
      {
        Log.Error(e, "Can not patch numerator client app config");
        await tx.RollbackAsync();
        throw;
      }
    }
  }
}
