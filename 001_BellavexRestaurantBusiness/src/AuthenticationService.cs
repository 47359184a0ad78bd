/*
 * Handles password login, PIN login and token refresh, and manages the per-device session rows
 * behind the tokens. Each login path loads the user with language and managed organizations,
 * rejects missing or inactive users, then calls CreateClientAsync to insert or re-stamp a
 * ClientSession row. It then collects roles, active authority claim ids, managed organization ids
 * and app client data into TokenParams for the token builder. The stamps written into
 * ClientSessions are what ValidateClientSecurityStampAsync later checks;
 * UpdateAllClientSecurityStampAsync rotates them and the logout methods delete the rows. Each
 * public method opens and disposes its own context from the factory.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Helpers.Result;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Authentication.Dto;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business
{
    public class AuthenticationService
    {
        private readonly UserManager<User> _userManager;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Every public method creates its own short-lived context from this factory, so no context
        /// is shared between calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly TokenBuilder _tokenBuilder;
        private readonly Crypto _crypto;
        private readonly ICurrentUser _currentUser;
        /// <summary>
        /// Used to replace the caller-supplied app client name and id when the request carries an
        /// app client uuid.
        /// </summary>
        private readonly AppClientService _appClientService;
        private readonly ValidatorManager _validator;


        public AuthenticationService(UserManager<User> userManager, ValidatorManager validator, IConfiguration configuration,
             TokenBuilder tokenBuilder, DbContextFactory factory, Crypto crypto, ICurrentUser currentUser, AppClientService appClientService)
        {
            _userManager = userManager;
            _tokenBuilder = tokenBuilder;
            _configuration = configuration;
            _factory = factory;
            _validator = validator;
            _crypto = crypto;
            _currentUser = currentUser;
            _appClientService = appClientService;
        }

        /// <summary>
        /// Steps run in a fixed order: validate input, find the user, check the active flag, check
        /// the password, stamp the last login date, then create the session and the token. Any
        /// exception from these steps rolls the transaction back and is rethrown to the caller.
        /// </summary>
        public async Task<ServiceResult<AuthenticationDto>> LoginAsync(LoginDto login)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<AuthenticationDto>();
            // The transaction starts before validation so that a failure after CreateClientAsync
            // has written a session row rolls that row back.
            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                ProcessCheckManager.CheckValidation(_validator.Validate<LoginModelValidator>(login));
                // The single input is matched against both UserName and Email. The test Deleted !=
                // true also admits rows whose Deleted is null, not only false.
                var user = await _userManager.Users.Include(x => x.DefaultTranslateLanguage).Include(x => x.ManageOrganizations)
                          .Where(x => (x.UserName == login.UserNameOrMail || x.Email == login.UserNameOrMail) && (x.Deleted != true)).FirstOrDefaultAsync();
                if (user == null)
                {
                    // The user.Active check below dereferences user, so this call is relied on not
                    // to return.
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserNotFound);
                }

                // check user active status
                if (!user.Active)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserIsBlocked);
                }

                // Identity's CheckPasswordAsync compares the supplied password against the user's
                // stored password hash.
                var passwordValid = await _userManager.CheckPasswordAsync(user: user, password: login.Password);
                if (!passwordValid)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.PasswordIsIncorrect);
                }

                await UpdateLastLoginDateAsync(user);

                var userRoles = await _userManager.GetRolesAsync(user);
                // Only claim links whose Status is true go into the token; disabled links are left
                // out.
                var userAuthorityIds = await context.UserAuthorityClaims
                                     .Where(x => x.UserId == user.Id && x.Status == true).Select(y => y.AuthorityClaimId).ToListAsync();

                // When login.ClientId names an existing session of this user, that row gets new
                // token and refresh stamps; otherwise a new session row is inserted.
                var clientResult = await CreateClientAsync(userId: user.Id, clientId: login.ClientId, ip: login.Ip, context: context);
                if (clientResult == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.CLIENT_NOT_NULL);
                }

                var manageOrganizationIds = new List<int>();
                if (user.ManageOrganizations != null)
                {
                    foreach (var organization in user.ManageOrganizations) { manageOrganizationIds.Add(organization.OrganizationId); }
                }

                // Starts from the name and id sent by the caller, with id -1 when none is sent. A
                // non-blank uuid replaces both with the stored client; a null lookup result is not
                // rejected here, and the ?. below turn it into an empty name and id "-1".
                var appClient = new AppClientDto { ClientName = login.AppClientName, Id = login?.AppClientId ?? -1 };
                if (!string.IsNullOrWhiteSpace(login.AppClientUuid))
                {
                    appClient = await _appClientService.GetClientByUuidAsync(uuid: login.AppClientUuid);
                }

                // DefaultTranslateLanguage.Code is read without a null check, so the user must
                // have a default language for the Include to load. FullName joins with one space,
                // so Name "Ada" and a null LastName give "Ada ". Ids are sent as strings, with
                // "-1" when absent.
                var createTokenParam = new TokenParams
                {
                    Id = user.Id,
                    Roles = userRoles,
                    ManageOrganizationIds = manageOrganizationIds,

                    TokenSecurityStamp = clientResult.TokenSecurityStamp,
                    RefreshSecurityStamp = clientResult.RefreshSecurityStamp,
                    ClientStamp = clientResult.ClientStamp,
                    UserAuthorityIds = userAuthorityIds,
                    DefaultTranslateLanguageId = user.DefaultTranslateLanguageId,
                    DefaultTranslateLanguageCode = user.DefaultTranslateLanguage.Code,

                    AppClientName = appClient?.ClientName ?? "",
                    AppClientId = (appClient?.Id ?? -1).ToString(),
                    AppClientUuid = login?.AppClientUuid ?? "",
                    FullName = user?.Name + " " + user?.LastName,
                    Email = user?.Email,
                    OrganizationId = (user?.OrganizationId ?? -1).ToString(),
                };
                // The token is built from the stamps returned by CreateClientAsync, so they match
                // the session row committed on the next line.
                result.Data = _tokenBuilder.GetToken(createTokenParam);
                await transactionWrapper.CommitAsync();
            }
            catch
            {
                // Rollback comes before the bare throw, which keeps the original exception and
                // stack trace for the caller.
                await transactionWrapper.RollbackAsync();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Follows LoginAsync step for step, but checks a PIN instead of the password and logs the
        /// failure before rolling back.
        /// </summary>
        public async Task<ServiceResult<AuthenticationDto>> PinLoginAsync(PinLoginDto login)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<AuthenticationDto>();
            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                ProcessCheckManager.CheckValidation(_validator.Validate<PinLoginValidator>(login));
                // Unlike password login, only UserName is matched here; an email address will not
                // find the user.
                var user = await _userManager.Users.Include(x => x.DefaultTranslateLanguage).Include(x => x.ManageOrganizations)
                          .Where(x => x.UserName == login.UserName && (x.Deleted != true)).FirstOrDefaultAsync();

                if (user == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserNotFound);
                }

                // check user active status
                if (!user.Active)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserIsBlocked);
                }

                // The supplied PIN is hashed and compared as a string to the stored Pin value, so
                // the stored value must have been made by the same CreateHash.
                var pinValid = _crypto.CreateHash(login.Pin) == user.Pin;
                if (!pinValid)
                {
                    // A wrong PIN is reported with the same error type as a wrong password.
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.PasswordIsIncorrect);
                }

                await UpdateLastLoginDateAsync(user);
                var userRoles = await _userManager.GetRolesAsync(user);
                var userAuthorityIds = await context.UserAuthorityClaims
                                     .Where(x => x.UserId == user.Id && x.Status == true).Select(y => y.AuthorityClaimId).ToListAsync();


                var clientResult = await CreateClientAsync(user.Id, login.ClientId, login.Ip, context);
                if (clientResult == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.CLIENT_NOT_NULL);
                }


                var manageOrganizationIds = new List<int>();
                if (user.ManageOrganizations != null)
                {
                    // Same result as the loop in LoginAsync: one organization id per
                    // managed-organization link, in enumeration order.
                    manageOrganizationIds.AddRange(user.ManageOrganizations.Select(organization => organization.OrganizationId));
                }

                var appClient = new AppClientDto { ClientName = login.AppClientName, Id = login?.AppClientId ?? -1 };
                if (!string.IsNullOrWhiteSpace(login.AppClientUuid))
                {
                    appClient = await _appClientService.GetClientByUuidAsync(login.AppClientUuid);
                }


                var createTokenParam = new TokenParams
                {
                    Id = user.Id,
                    Roles = userRoles,
                    ManageOrganizationIds = manageOrganizationIds,

                    TokenSecurityStamp = clientResult.TokenSecurityStamp,
                    RefreshSecurityStamp = clientResult.RefreshSecurityStamp,
                    ClientStamp = clientResult.ClientStamp,
                    UserAuthorityIds = userAuthorityIds,
                    DefaultTranslateLanguageId = user.DefaultTranslateLanguageId,
                    DefaultTranslateLanguageCode = user.DefaultTranslateLanguage.Code,

                    AppClientName = appClient?.ClientName ?? "",
                    AppClientId = (appClient?.Id ?? -1).ToString(),
                    AppClientUuid = login.AppClientUuid ?? "",
                    FullName = user?.Name + " " + user?.LastName,
                    Email = user?.Email,
                    OrganizationId = (user?.OrganizationId ?? -1).ToString(),


                };
                result.Data = _tokenBuilder.GetToken(createTokenParam);
                await transactionWrapper.CommitAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "Can not login user with pin");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Generates three new stamps and returns them in the result. Without a clientId, a new
        /// session row is inserted with a freshly generated client stamp. With a clientId, the
        /// result carries that id as its client stamp; a matching session of the same user gets the
        /// two new stamps and keeps its row, and if none matches, a new row is inserted under that
        /// id.
        /// </summary>
        private async Task<CreateSessionResult> CreateClientAsync(int userId, string clientId = null, string ip = null, PrisarelContext context = null)
        {
            // context defaults to null, but every path below needs it, so it is checked first.
            ProcessCheckManager.CheckContextError(context);

            var sessionResult = new CreateSessionResult
            {
                TokenSecurityStamp = _crypto.GenerateSecurityStamp(),
                RefreshSecurityStamp = _crypto.GenerateSecurityStamp(),
                ClientStamp = _crypto.GenerateSecurityStamp(),
            };

            var login = new ClientSession
            {
                UserId = userId,
                RefreshSecurityStamp = sessionResult.RefreshSecurityStamp,
                TokenSecurityStamp = sessionResult.TokenSecurityStamp,
                ClientStamp = sessionResult.ClientStamp,
                Ip = ip,
            };

            if (!string.IsNullOrEmpty(clientId))
            {
                // The caller's client id replaces the generated client stamp, so a device keeps
                // the same stamp across logins and refreshes.
                sessionResult.ClientStamp = clientId;
                var loginSessions = await context.GetAsync<ClientSession>(0, null, false, x => x.UserId == userId && x.ClientStamp == clientId);
                if (loginSessions != null)
                {
                    loginSessions.TokenSecurityStamp = sessionResult.TokenSecurityStamp;
                    loginSessions.RefreshSecurityStamp = sessionResult.RefreshSecurityStamp;
                    ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(loginSessions));
                    // Returns early so an existing session is re-stamped rather than duplicated.
                    return sessionResult;
                }

                login.ClientStamp = clientId;
            }

            // Reached when no clientId was given or no session matched it; the row's ClientStamp
            // is the generated one or the caller's clientId.
            ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(login));
            return sessionResult;
        }

        /// <param name="securityStamp">refresh token security stamp or access token security stamp</param>
        public async Task<bool> ValidateClientSecurityStampAsync(int userId, string securityStamp)
        {
            await using var context = _factory.CreateDbContext();
            var loginSession = await context.ClientSessions.Where(x => x.UserId == userId && (x.RefreshSecurityStamp == securityStamp || x.TokenSecurityStamp == securityStamp)).AsNoTracking().FirstOrDefaultAsync();
            return loginSession != null;
        }

        /// <summary>
        /// Invalidates the user's outstanding tokens by giving each session new stamps, after which
        /// ValidateClientSecurityStampAsync rejects the old ones. With onlyTokenSecurityStamp true,
        /// refresh stamps are kept so existing refresh tokens still match.
        /// </summary>
        public async Task<bool> UpdateAllClientSecurityStampAsync(int userId, bool onlyTokenSecurityStamp = false)
        {
            await using var context = _factory.CreateDbContext();
            var tokens = await context.ClientSessions.Where(x => x.UserId == userId).ToListAsync();
            if (tokens.Count == 0)
            {
                // A user with no sessions counts as success, since there is nothing to invalidate.
                return true;
            }

            // Every session of the user gets new stamps, not only the first one found.
            foreach (var token in tokens)
            {
                if (!onlyTokenSecurityStamp)
                {
                    token.RefreshSecurityStamp = _crypto.GenerateSecurityStamp();
                }
                token.TokenSecurityStamp = _crypto.GenerateSecurityStamp();
            }
            // True when at least one row was written; the same rows are loaded and saved through
            // this one tracked context.
            return await context.SaveChangesAsync() != 0;
        }

        /// <summary>
        /// Deletes the single session identified by user and client stamp. Returns false both when
        /// no such session exists and when saving writes nothing.
        /// </summary>
        private async Task<bool> RemoveClientAsync(int userId, string clientStamp)
        {
            await using var context = _factory.CreateDbContext();
            var src = await context.ClientSessions.Where(x => x.UserId == userId && x.ClientStamp == clientStamp).FirstOrDefaultAsync();
            if (src == null)
            {
                return false;
            }
            context.Remove(src);
            var result = await context.SaveChangesAsync();
            return result != 0;
        }

        /// <summary>
        /// Deletes every session of the user in one SaveChanges call. Having no sessions counts as
        /// success, so logging out everywhere twice does not report an error.
        /// </summary>
        public async Task<bool> RemoveAllClientAsync(int userId)
        {
            await using var context = _factory.CreateDbContext();
            var sessions = await context.ClientSessions.Where(x => x.UserId == userId).ToListAsync();
            if (sessions.Count == 0)
            {
                return true;
            }

            context.RemoveRange(sessions);
            var result = await context.SaveChangesAsync();
            return result != 0;
        }

        /// <summary>
        /// Turns a false result from RemoveClientAsync into CLIENT_LOGOUT_ERROR on the result, so
        /// an unknown or already removed client stamp is reported to the caller instead of
        /// throwing.
        /// </summary>
        public async Task<ServiceResult<AuthenticationDto>> SessionLogoutAsync(int userId, string clientStamp)
        {
            var result = new ServiceResult<AuthenticationDto>();
            var resultStatus = await RemoveClientAsync(userId, clientStamp);

            if (!resultStatus)
            {
                result.ErrorCode = ErrorTypeEnum.CLIENT_LOGOUT_ERROR;

            }
            return result;
        }

        /// <summary>
        /// Reports CLIENT_LOGOUT_ERROR only when sessions existed but saving removed none; a user
        /// without sessions gets a plain success result.
        /// </summary>
        public async Task<ServiceResult<AuthenticationDto>> AllSessionLogoutAsync(int userId)
        {
            var result = new ServiceResult<AuthenticationDto>();
            var resultStatus = await RemoveAllClientAsync(userId);

            if (!resultStatus)
            {
                result.ErrorCode = ErrorTypeEnum.CLIENT_LOGOUT_ERROR;
            }
            return result;
        }

        #region
        /// <summary>
        /// When user login update user date
        /// </summary>

        private async Task<ServiceResult<AuthenticationDto>> UpdateLastLoginDateAsync(User user)
        {
            var result = new ServiceResult<AuthenticationDto>();
            // DateTime.Now already has local kind, so ToLocalTime leaves the value unchanged.
            user.LastLoginDate = DateTime.Now.ToLocalTime();
            var updateStatus = await _userManager.UpdateAsync(user);
            if (!updateStatus.Succeeded)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataUpdateFailed);
            }

            return result;

        }
        #endregion

        /// <summary>
        /// Issues a new token pair for an already authenticated user and client stamp. Unlike the
        /// login methods, it checks no password or PIN and opens no transaction. The user is found
        /// by id alone with no Deleted filter, so only the Active flag can block a refresh.
        /// </summary>
        public async Task<ServiceResult<AuthenticationDto>> RefreshLoginAsync(int userId, string clientStamp, RefreshLoginDto login)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<AuthenticationDto>();

            var user = await _userManager.Users.Include(x => x.DefaultTranslateLanguage).Include(x => x.ManageOrganizations)
                          .Where(x => x.Id == userId).FirstOrDefaultAsync();

            if (user == null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserNotFound);
            }


            if (!user.Active)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UserIsBlocked);
            }

            var userRoles = await _userManager.GetRolesAsync(user);
            var userAuthorityIds = await context.UserAuthorityClaims
                                 .Where(x => x.UserId == user.Id && x.Status == true).Select(y => y.AuthorityClaimId).ToListAsync();

            // Passes the caller's client stamp and no ip. The matching session is re-stamped,
            // which invalidates the previous token and refresh stamps; if the session was removed,
            // a new row is inserted under that stamp with a null Ip.
            var clientResult = await CreateClientAsync(userId: userId, clientId: clientStamp, context: context);
            if (clientResult == null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.CLIENT_NOT_NULL);
            }


            var manageOrganizationIds = new List<int>();
            if (user.ManageOrganizations != null)
            {
                foreach (var organization in user.ManageOrganizations) { manageOrganizationIds.Add(organization.OrganizationId); }
            }

            var appClient = new AppClientDto { ClientName = login.AppClientName, Id = login?.AppClientId ?? -1 };
            if (!string.IsNullOrWhiteSpace(login.AppClientUuid))
            {
                appClient = await _appClientService.GetClientByUuidAsync(login.AppClientUuid);
                // Unlike the login methods, refresh rejects a non-blank uuid that resolves to no
                // stored client instead of falling back to empty name and id -1.
                if (appClient == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.AppClientNotFound);
                }
            }
            // Built the same way as in the login methods, so a refreshed token carries the same
            // claims a fresh login would, with current roles and claim links.
            var createTokenParam = new TokenParams
            {
                Id = user.Id,
                Roles = userRoles,
                TokenSecurityStamp = clientResult.TokenSecurityStamp,
                RefreshSecurityStamp = clientResult.RefreshSecurityStamp,
                ClientStamp = clientResult.ClientStamp,
                ManageOrganizationIds = manageOrganizationIds,
                UserAuthorityIds = userAuthorityIds,
                DefaultTranslateLanguageId = user.DefaultTranslateLanguageId,
                DefaultTranslateLanguageCode = user.DefaultTranslateLanguage.Code,

                AppClientName = appClient?.ClientName ?? "",
                AppClientId = (appClient?.Id ?? -1).ToString(),
                AppClientUuid = login.AppClientUuid ?? "",
                FullName = user?.Name + " " + user?.LastName,
                Email = user?.Email,
                OrganizationId = (user?.OrganizationId ?? -1).ToString(),

            };
            result.Data = _tokenBuilder.GetToken(createTokenParam);

            return result;
        }
    }
}
