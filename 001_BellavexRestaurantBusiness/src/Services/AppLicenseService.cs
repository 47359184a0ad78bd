/*
 * Keeps per-organization application licences in the database in step with an external licence
 * service reached through SysLicenseService. Licence details and client lists are stored as
 * snake_case JSON, encrypted by Crypto and kept as UTF-8 bytes, and the read methods reverse that
 * chain. The add, refresh and delete methods each clear the "LicCheck_AppLicenses" cache entry and
 * create their own context. They run their writes in one transaction, including the AppClient rows
 * built from the licence's clients and their configs through AppClientConfigService. Before
 * writing, a licence's hardware and organization binding is checked against this machine's
 * hardware id and the organization's key.
 */
using libc.hwid;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;
using System.Text;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// Apart from the static hardware id, the only state is the dependencies set in the
    /// constructor. Each public method creates and disposes its own context, so calls share no
    /// tracked entities.
    /// </summary>
    public class AppLicenseService
    {
        private readonly DbContextFactory _factory;
        private readonly ValidatorManager _validator;
        private readonly AppLicenseQuery _querySchema;
        private readonly Crypto _crypto;
        private readonly SysLicenseService _sysLicenseService;
        private readonly Bellavex.Restoran.Contracts.ICacheService _cacheService;
        private readonly AppClientConfigService _appClientConfigService;
        /// <summary>
        /// Set once per process by the static constructor and shared by every instance. It is
        /// compared with a licence's HardwareId and sent to the licence service when a licence is
        /// added.
        /// </summary>
        private static readonly string HardwareId;

        static AppLicenseService()
        {
            // If Generate throws, the type initializer fails and every later use of this class
            // throws TypeInitializationException.
            HardwareId = HwId.Generate();
        }
        public AppLicenseService(
                             DbContextFactory factory,
                             ValidatorManager validator,
                             AppLicenseQuery querySchema,
                             Crypto crypto,
                             SysLicenseService sysLicenseService,
                            Bellavex.Restoran.Contracts.ICacheService cacheService,
     AppClientConfigService appClientConfigService)
        {
            _factory = factory;
            _validator = validator;
            _querySchema = querySchema;
            _crypto = crypto;
            _sysLicenseService = sysLicenseService;
            _cacheService = cacheService;
            _appClientConfigService = appClientConfigService;
        }

        /// <summary>
        /// Returns one decrypted licence per organization. Rows are sorted newest first within each
        /// organization, so the newest row that decrypts is added first. For an older row,
        /// Dictionary.Add throws on the duplicate key, and the same catch logs it. For example,
        /// organization 5 with two stored rows keeps only the more recently updated one.
        /// </summary>
        public async Task<Dictionary<int, SysAppLicenseDto>> GetApplicationLicences()
        {
            var result = new Dictionary<int, SysAppLicenseDto>();

            await using var ctx = _factory.CreateDbContext();

            var lics = await ctx.ApplicationLicences
                .OrderBy(x => x.OrganizationId).ThenByDescending(x => x.UpdateDate)
                .Where(x => !x.Deleted)
                .Where(x => x.RawLic != null)
                .ToListAsync();

            // These snake_case settings must match the ones in Encrypt, or stored property names
            // will no longer map back to SysAppLicenseDto when read.
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy
                    {
                        ProcessDictionaryKeys = true
                    }
                }
            };

            lics.ForEach(lic =>
            {
                try
                {
                    // RawLic holds the UTF-8 bytes of the ciphertext string, so it is turned back
                    // into that string before Crypto.Decrypt and JSON deserialization.
                    var title = Encoding.UTF8.GetString(lic.RawLic);
                    var licDecrypted = JsonConvert.DeserializeObject<SysAppLicenseDto>(_crypto.Decrypt(title), jsonSerializerSettings);

                    result.Add(lic.OrganizationId, licDecrypted);
                }
                catch (Exception ex)
                {
                    // Any failure in decoding, decrypting, deserializing or adding skips only this
                    // row, so one bad licence does not fail the whole call.
                    Serilog.Log.Error(ex, $"Error decrypting license key for {lic.Id}");
                }
            });

            return result;
        }

        /// <summary>
        /// Uses the same decrypt pipeline as GetApplicationLicences but keeps every readable row,
        /// newest first within each organization, with no de-duplication. The organization filter
        /// depends on organizationId.HasValue.
        /// </summary>
        public async Task<ServiceListResult<SysAppLicenseDto>> GetLicenseDetails(int? organizationId)
        {
            await using var ctx = _factory.CreateDbContext();

            var lics = await ctx.ApplicationLicences
                   .OrderBy(x => x.OrganizationId).ThenByDescending(x => x.UpdateDate)
                   .Where(x => !x.Deleted)
                   .Where(x => x.RawLic != null)
                   .WhereIf(organizationId.HasValue, x => x.OrganizationId == organizationId)
                   .ToListAsync();

            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy
                    {
                        ProcessDictionaryKeys = true
                    }
                }
            };

            var licDtos = new List<SysAppLicenseDto>();
            lics.ForEach(lic =>
            {
                try
                {
                    var title = Encoding.UTF8.GetString(lic.RawLic);
                    var licDecrypted = JsonConvert.DeserializeObject<SysAppLicenseDto>(_crypto.Decrypt(title), jsonSerializerSettings);

                    // Rows that fail are logged and left out, so the list can be shorter than the
                    // number of matching rows.
                    licDtos.Add(licDecrypted);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, $"Error decrypting license key for {lic.Id}");
                }
            });

            return new ServiceListResult<SysAppLicenseDto>(licDtos);
        }

        /// <summary>
        /// Throws LicenceNotFound through CheckGetError when the organization has no undeleted
        /// licence.
        /// </summary>
        public async Task<ServiceResult<AppLicenseDto>> GetAppLicense(int organizationId)
        {
            await using var ctx = _factory.CreateDbContext();

            var result = new ServiceResult<AppLicenseDto>();

            var query = ctx.ApplicationLicences.Where(y => !y.Deleted)
                .Where(y => y.OrganizationId == organizationId);

            // The query has no ordering, so if an organization has several undeleted rows, which
            // one FirstOrDefaultAsync returns is not fixed.
            var qSelect = _querySchema.SelectAppLicense(query);

            result.Data = await qSelect.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.LicenceNotFound);

            return result;
        }

        /// <summary>
        /// The reverse of the read pipeline: snake_case JSON, then Crypto.Encrypt, then UTF-8
        /// bytes. It fills both RawLic and RawClients.
        /// </summary>
        private byte[] Encrypt<T>(T value)
        {
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy
                    {
                        ProcessDictionaryKeys = true
                    }
                }
            };

            var json = JsonConvert.SerializeObject(value, jsonSerializerSettings);
            var encrypted = _crypto.Encrypt(json);
            return Encoding.UTF8.GetBytes(encrypted);
        }

        /// <summary>
        /// Add application license
        /// </summary>
        /// <param name="prm"></param>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        public async Task<ServiceResult<AppLicenseDto>> AddAppLicenseAsync(AppLicenseCreateDto prm, int organizationId)
        {
            // Organization id and input are checked before the cache, the licence service or the
            // database are touched.
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckValidation(_validator.Validate<AppLicenseCreateValidator>(prm));

            // The cache entry is removed before any write, so even an add that fails later drops
            // the cached licence check.
            await _cacheService.RemoveAsync("LicCheck_AppLicenses");

            // The licence service supplies the details, the client list and a token. The token is
            // needed after the commit to record the new binding.
            var data = await _sysLicenseService.GetLicence(prm.ActivationKey);
            var licDetail = data.Details;
            var licClients = data.Clients;
            var licServiceToken = data.Token.Token;
            var endDate = licDetail.ExpiresOn;

            await using var ctx = _factory.CreateDbContext();

            // Runs before the transaction. A licence bound to another machine or organization
            // throws LicenceAlreadyUsed with nothing written.
            var (HardwareId, OrganizationKey) = await _ValidateHardwareAndOrganizationAndThrow(ctx, licDetail, organizationId);

            // Every write below, including the config seeding that receives this same ctx, is
            // committed or rolled back as one unit.
            await using var tx = ctx.BeginTransactionWrapper();
            var result = new ServiceResult<AppLicenseDto>();

            try
            {
                // An activation key can appear only once among an organization's undeleted
                // licences. The LicenceConflict exception is thrown inside the try, so it is
                // logged, rolled back and rethrown.
                if ((await ctx.ApplicationLicences.Where(lic => !lic.Deleted).Where(lic => lic.OrganizationId == organizationId)
                    .Where(lic => lic.ActivationKey == prm.ActivationKey).FirstOrDefaultAsync()) != null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceConflict);
                }

                // RawLic and RawClients store encrypted snapshots of the service response. The
                // read methods decode these later, not the plain columns.
                var addLic = new ApplicationLicence
                {
                    ActivationKey = prm.ActivationKey,
                    Deleted = false,
                    CreateDate = DateTime.Now,
                    UpdateDate = DateTime.Now,
                    EndDate = endDate,
                    Active = true,
                    OrganizationId = organizationId,
                    RawLic = Encrypt(licDetail),
                    RawClients = Encrypt(licClients),
                };

                var licenseAddResult = await ctx.AddAsyncExt(addLic);

                // The Id of the saved licence becomes each client's ActivationKeyId, so the
                // licence must be saved before the clients are built.
                ProcessCheckManager.CheckSaveError(licenseAddResult);

                // With an empty client list, no AppClient rows are written, but the default
                // configs below are still added.
                if (licClients.Count > 0)
                {
                    var clients = new List<AppClient>();
                    licClients.ForEach(c =>
                    {
                        // int.Parse throws on a non-numeric service id, which rolls back the whole
                        // add. IdentityStamp encrypts organization, key, app id, end date and user
                        // handler joined by "|". For organization 7, key K and app 2 this gives
                        // "7|K|2|<endDate>|<userhandler>", and the refresh path uses the same
                        // format.
                        clients.Add(new AppClient
                        {
                            SysLicenseServiceId = int.Parse(c.id),
                            ActivationKeyId = licenseAddResult.Id,
                            ApplicationId = Convert.ToInt32(c.appid),
                            CreateDate = DateTime.Now,
                            ClientName = "Bellavex",
                            UpdateDate = DateTime.Now,
                            EndDate = endDate,
                            UUID = c.userhandler,
                            Activate = true,
                            OrganizationId = organizationId,
                            //Encrypt
                            IdentityStamp = _crypto.Encrypt(organizationId + "|" + prm.ActivationKey + "|" + c.appid + "|" + endDate + "|" + c.userhandler)
                        });
                    });

                    var clientAddResult = await ctx.AddRangeAsyncExt(clients);

                    ProcessCheckManager.CheckRangeSaveError(clientAddResult);
                }

                // Default configs are seeded with the same context before the commit, so a failure
                // here also undoes the licence and its clients.
                await _appClientConfigService.AddCashierDefaultConfigsAsync(organizationId, prm.ActivationKey, ctx, null);
                await _appClientConfigService.AddWaiterDefaultConfigsAsync(organizationId, prm.ActivationKey, ctx, null);
                await _appClientConfigService.AddNumeratorDefaultConfigsAsync(organizationId, prm.ActivationKey, ctx, null);

                await tx.CommitAsync();

                // The binding (status true, this machine's hardware id, organization key) is sent
                // to the licence service only after the commit succeeds.
                await _sysLicenseService.EditAppLicenseDetail(licServiceToken, prm.ActivationKey, true, HardwareId, OrganizationKey);

                return result;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Can not add application license");
                await tx.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Refreshes every stored licence whose organization has a Key, all in one shared
        /// transaction. It returns one result per licence Id, so one licence failing does not stop
        /// the others.
        /// </summary>
        public async Task<List<ItemProcessResult>> UpdateAppLicensesAsync()
        {
            var result = new List<ItemProcessResult>();

            await _cacheService.RemoveAsync("LicCheck_AppLicenses");

            await using var ctx = _factory.CreateDbContext();

            // This query has no Deleted or Active filter. Licences that are deleted or inactive
            // fail inside _UpdateAppLicenseAsync with LicenceNotFound and are reported per item.
            var licKeys = await ctx.ApplicationLicences
                .Include(x => x.Organization)
                .Where(x => x.Organization.Key != null)
                .Select(x => new KeyValuePair<int, AppLicenseUpdateDto>(x.Id, new AppLicenseUpdateDto(x.ActivationKey, x.OrganizationId)))
                .ToListAsync();


            await using var tx = ctx.BeginTransactionWrapper();

            try
            {
                foreach (var lic in licKeys)
                {
                    // Each entry is marked successful before the call and switched to error only
                    // if that licence's refresh throws.
                    var itemProcessResult = new ItemProcessResult(lic.Key);
                    itemProcessResult.SetSuccess();
                    result.Add(itemProcessResult);
                    try
                    {
                        // The organization id comes from the stored row through the DTO, not from
                        // the caller.
                        await _UpdateAppLicenseAsync(ctx, lic.Value, lic.Value.OrganizationId!.Value);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "Can not update application license {Id}", lic.Key);
                        itemProcessResult.SetError(ex);
                    }
                }

                // The commit runs even when some items failed, because their exceptions were
                // caught above. Only an exception outside that handler rolls everything back.
                await tx.CommitAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Can not update application licenses");
                await tx.RollbackAsync();
                throw;
            }

            return result;
        }

        /// <summary>
        /// A single-licence refresh that wraps the shared core in its own context and transaction.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> UpdateAppLicenseAsync(AppLicenseUpdateDto prm, int organizationId)
        {
            await _cacheService.RemoveAsync("LicCheck_AppLicenses");

            await using var ctx = _factory.CreateDbContext();

            await using var tx = ctx.BeginTransactionWrapper();

            try
            {
                var result = await _UpdateAppLicenseAsync(ctx, prm, organizationId);

                await tx.CommitAsync();

                return result;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Can not update application license");
                await tx.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Core refresh. The caller owns ctx and the transaction. It re-reads the licence from the
        /// service, checks the binding, rewrites the licence row, then reconciles the local
        /// clients. Clients missing from the service are marked deleted, matching ones are
        /// refreshed, and new ones are inserted and seeded with configs.
        /// </summary>
        private async Task<ServiceResult<ProcessResult>> _UpdateAppLicenseAsync(PrisarelContext ctx, AppLicenseUpdateDto prm, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckValidation(_validator.Validate<AppLicenseUpdateValidator>(prm));

            var data = await _sysLicenseService.GetLicence(prm.ActivationKey);
            var licDetail = data.Details;
            var licClients = data.Clients;

            // Only the exception matters here. The returned binding is unused because a refresh
            // does not re-register the licence with the service.
            await _ValidateHardwareAndOrganizationAndThrow(ctx, licDetail, organizationId);

            var endDate = licDetail.ExpiresOn;
            // Only undeleted, active rows match. Once a refresh sets Active to false, later
            // updates of that key throw LicenceNotFound.
            var license = await ctx.ApplicationLicences.Where(lic => !lic.Deleted && lic.Active)
                .Where(lic => lic.OrganizationId == organizationId)
                .Where(lic => lic.ActivationKey == prm.ActivationKey)
                .FirstOrDefaultAsync();
            ProcessCheckManager.RaiseConditionalError(license == null, ErrorTypeEnum.LicenceNotFound);

            // Status "1" from the service means active. Any other value deactivates the licence,
            // and the client loop below passes that state on to every client.
            license!.Active = licDetail.Status == "1";
            license.EndDate = endDate;
            license.UpdateDate = DateTime.Now;
            license.RawLic = Encrypt(licDetail);
            license.RawClients = Encrypt(licClients);

            ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(license));

            // deleted clients that are not in license anymore
            var sysIds = licClients.Select(x => x.id).ToList();
            var clients = await ctx.AppClients.Where(x => !x.Deleted).Where(x => x.OrganizationId == organizationId)
                   .Where(x => x.ActivationKeyId == license.Id).ToListAsync();

            // Built from all loaded clients before the loop, including ones about to be marked
            // deleted. It is used later to find service clients that have no local row.
            var licenseClientsIds = clients.Select(x => x.SysLicenseServiceId.ToString()).ToList();
            var deletedCashierIds = new List<int>();
            var deletedWaiterIds = new List<int>();
            var deletedNumeratorIds = new List<int>();
            clients.ForEach(x =>
            {
                if (!sysIds.Contains(x.SysLicenseServiceId.ToString()))
                {
                    x.Deleted = true;

                    // Clients of any other application id are still marked deleted, but they have
                    // no config list and keep their configs.
                    switch (x.ApplicationId)
                    {
                        case ApplicationDataSet.Ids.Waiter:
                            deletedWaiterIds.Add(x.Id);
                            break;
                        case ApplicationDataSet.Ids.Cashier:
                            deletedCashierIds.Add(x.Id);
                            break;
                        case ApplicationDataSet.Ids.Numerator:
                            deletedNumeratorIds.Add(x.Id);
                            break;
                    }
                }
                else
                {
                    var client = licClients.FirstOrDefault(y => y.id == x.SysLicenseServiceId.ToString());

                    if (client == null)
                    {
                        // Returning here leaves this client untouched, including its Activate
                        // flag.
                        return;
                    }

                    x.ApplicationId = Convert.ToInt32(client.appid);
                    x.UpdateDate = DateTime.Now;
                    x.UUID = client.userhandler;
                    //Encrypt
                    var title = organizationId + "|" + prm.ActivationKey + "|" + client.appid + "|" + endDate + "|" + client.userhandler;
                    // The stamp is rebuilt with the new end date and user handler, so it tracks
                    // the latest service data.
                    x.IdentityStamp = _crypto.Encrypt(title);
                }

                // Every client, even one just marked deleted, takes the licence's Active state, so
                // a deactivated licence deactivates all its clients.
                x.Activate = license.Active;
            });

            // All loaded clients are written in one range update, covering both deletions and
            // refreshes.
            var clientCheck = await ctx.UpdateRangeAsyncExt(clients);

            ProcessCheckManager.CheckRangeUpdateError(clientCheck);

            // Configs are removed by client id for each application type. These calls run even
            // when a list is empty.
            await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroCashierConfig>(deletedCashierIds, ctx);
            await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroWaiterConfig>(deletedWaiterIds, ctx);
            await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroNumeratorConfig>(deletedNumeratorIds, ctx);

            var newClients = new List<AppClient>();
            // New clients are the service entries whose id matches no loaded local client,
            // compared as strings.
            licClients.Where(w => !licenseClientsIds.Contains(w.id)).ToList().ForEach(x =>
            {
                var title = organizationId + "|" + prm.ActivationKey + "|" + x.appid + "|" + endDate + "|" + x.userhandler;

                var client = new AppClient
                {
                    SysLicenseServiceId = int.Parse(x.id),
                    ActivationKeyId = license.Id,
                    ApplicationId = Convert.ToInt32(x.appid),
                    ClientName = "Bellavex",
                    CreateDate = DateTime.Now,
                    UpdateDate = DateTime.Now,
                    EndDate = endDate,
                    UUID = x.userhandler,
                    Activate = license.Active,
                    OrganizationId = organizationId,
                    //Encrypt
                    IdentityStamp = _crypto.Encrypt(title)
                };

                newClients.Add(client);
            });

            if (newClients.Count > 0)
            {
                // The inserted entities come back with their Ids, so default configs are seeded
                // only for these new clients, split by application type.
                var insertResult = await ctx.AddRangeWithReturnEntityAsyncExt(newClients);
                ProcessCheckManager.CheckGetAllError(insertResult);
                var cashierNewClientIds = insertResult.Where(x => x.ApplicationId == ApplicationDataSet.Ids.Cashier).Select(y => y.Id).ToList();
                var newWaiterConfig = insertResult.Where(x => x.ApplicationId == ApplicationDataSet.Ids.Waiter).Select(y => y.Id).ToList();
                var newNumeratorConfig = insertResult.Where(x => x.ApplicationId == ApplicationDataSet.Ids.Numerator).Select(y => y.Id).ToList();

                await _appClientConfigService.AddCashierDefaultConfigsAsync(organizationId, license.ActivationKey, ctx, cashierNewClientIds);
                await _appClientConfigService.AddWaiterDefaultConfigsAsync(organizationId, license.ActivationKey, ctx, newWaiterConfig);
                await _appClientConfigService.AddNumeratorDefaultConfigsAsync(organizationId, license.ActivationKey, ctx, newNumeratorConfig);
            }

            var result = ServiceResult.Success();

            return result;
        }

        /// <summary>
        /// The organization must exist, or OrganizationNotFound is thrown. An empty OrganizationKey
        /// or HardwareId on the licence means it is unbound on that part and passes; a non-empty
        /// value must match. A licence with HardwareId "A" checked on machine "B" throws
        /// LicenceAlreadyUsed. Returns this machine's id and the organization key as text for the
        /// service call.
        /// </summary>
        private async Task<(string HardwareId, string OrganizationKey)> _ValidateHardwareAndOrganizationAndThrow(PrisarelContext ctx, SysAppLicenseDto licDetail, int organizationId)
        {
            var org = await ctx.Organizations.AsNoTracking().FirstOrDefaultAsync(x => x.Id == organizationId);
            ProcessCheckManager.RaiseConditionalError(org == null, ErrorTypeEnum.OrganizationNotFound);

            var organizationKey = org.Key.ToString();


            if ((!string.IsNullOrWhiteSpace(licDetail.OrganizationKey)
                    && licDetail.OrganizationKey != organizationKey) ||
                (!string.IsNullOrWhiteSpace(licDetail.HardwareId)
                    && licDetail.HardwareId != HardwareId))
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceAlreadyUsed);
            }

            return (HardwareId, organizationKey);
        }

        /// <summary>
        /// Applies the same binding rule as _ValidateHardwareAndOrganizationAndThrow but returns
        /// false instead of throwing. A missing organization still throws OrganizationNotFound.
        /// </summary>
        private async Task<bool> IsLicenceHardwareAndOrganizationValid(PrisarelContext ctx, SysAppLicenseDto licDetail, int organizationId)
        {
            var org = await ctx.Organizations.AsNoTracking().FirstOrDefaultAsync(x => x.Id == organizationId);
            ProcessCheckManager.RaiseConditionalError(org == null, ErrorTypeEnum.OrganizationNotFound);

            var organizationKey = org.Key.ToString();

            if ((!string.IsNullOrWhiteSpace(licDetail.OrganizationKey)
                    && licDetail.OrganizationKey != organizationKey) ||
                (!string.IsNullOrWhiteSpace(licDetail.HardwareId)
                    && licDetail.HardwareId != HardwareId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete application license
        /// </summary>
        /// <param name="prm"></param>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        public async Task<ServiceResult<ProcessResult>> DeleteAppLicenseAsync(AppLicenseDeleteParams prm, int organizationId)
        {
            // Soft-deletes the licence and its clients and removes their configs in one
            // transaction. After the commit, it asks the licence service to release the binding.
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await _cacheService.RemoveAsync("LicCheck_AppLicenses");

            await using var ctx = _factory.CreateDbContext();

            await using var tx = ctx.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                var license = await ctx.ApplicationLicences.Where(lic => !lic.Deleted)
                    .Where(lic => lic.OrganizationId == organizationId)
                    .Where(lic => lic.ActivationKey == prm.ActivationKey).FirstOrDefaultAsync();

                // Throws LicenceNotFound when no undeleted row has this key for the organization,
                // before anything is changed.
                ProcessCheckManager.CheckGetError(license, ErrorTypeEnum.LicenceNotFound);
                license.Deleted = true;

                ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(license));

                // deleted clients that are not in license anymore
                var licenseClients = await ctx.AppClients.Where(client => !client.Deleted)
                          .Where(client => client.OrganizationId == organizationId)
                          .Where(client => client.ActivationKeyId == license.Id)
                          .ToListAsync();

                // A licence with no undeleted clients skips the client update and config removal
                // and is simply committed.
                if (licenseClients.Count > 0)
                {
                    licenseClients.ForEach(x =>
                    {
                        x.Deleted = true;
                    });

                    var clientDeleteResult = await ctx.UpdateRangeAsyncExt(licenseClients);

                    ProcessCheckManager.CheckRangeUpdateError(clientDeleteResult);

                    var cashierLicenseClientsIds = licenseClients.Where(client => client.ApplicationId == ApplicationDataSet.Ids.Cashier).Select(x => x.Id).ToList();
                    var waiterLicenseClientsIds = licenseClients.Where(client => client.ApplicationId == ApplicationDataSet.Ids.Waiter).Select(x => x.Id).ToList();
                    var numeratorLicenseClientsIds = licenseClients.Where(client => client.ApplicationId == ApplicationDataSet.Ids.Numerator).Select(x => x.Id).ToList();
                    await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroCashierConfig>(cashierLicenseClientsIds, ctx);
                    await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroWaiterConfig>(waiterLicenseClientsIds, ctx);
                    await _appClientConfigService.DeleteAppClientConfigAsync<PelvetroNumeratorConfig>(numeratorLicenseClientsIds, ctx);
                }
                await tx.CommitAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Can not delete application license");
                await tx.RollbackAsync();
                throw;
            }

            // This runs outside the try, after the commit. If the service calls fail, the
            // exception propagates, but the local soft delete stays committed.
            var data = await _sysLicenseService.GetLicence(prm.ActivationKey);
            // licence might be deleted but remains allocated to different hardware on activation service, that must not be freed
            if (await IsLicenceHardwareAndOrganizationValid(ctx, data.Details, organizationId))
            {
                // Delete did not fetch a token earlier, so one is requested here. The service is
                // then sent status true with a null hardware id and organization key.
                var serviceToken = await _sysLicenseService.GetSysLicenceServiceTokenAsync(prm.ActivationKey);
                await _sysLicenseService.EditAppLicenseDetail(serviceToken.Token, prm.ActivationKey, status: true, hardwareId: null, organizationKey: null);
            }
            else
            {
                // The local rows are deleted, but the remote allocation is left as it is.
                Serilog.Log.Information($"Licence with key '{prm.ActivationKey}' deleted but remains allocated to different hardware on activation service.");
            }

            // The result carries no data. Errors arrive only as exceptions.
            return result;
        }
    }
}
