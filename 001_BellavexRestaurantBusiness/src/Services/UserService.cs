using AutoMapper;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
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
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services {
    /// <summary>
    /// Users are Identity users: the password is hashed by UserManager and checked at login with
    /// CheckPasswordAsync, while the PIN is stored as Crypto.CreateHash of its digits, the form
    /// PinLoginAsync compares. Employees (cashier, waiter, courier) also get a detail record, and
    /// caller customers are users with the Customer role found by phone number.
    /// </summary>
    public class UserService {
        /// <summary>
        /// The roles AddEmployee accepts; each has its own detail record.
        /// </summary>
        private static readonly int[] EmployeeRoleIds = { (int)RoleEnum.Cashier, (int)RoleEnum.Waiter, (int)RoleEnum.Courier };

        private readonly UserManager<User> _userManager;
        private readonly RoleManager<Role> _roleManager;
        private readonly UserQuery _querySchema;
        private readonly DbContextFactory _factory;
        private readonly Crypto _crypto;
        private readonly ValidatorManager _validator;
        private readonly IMapper _mapper;
        private readonly AuthorityClaimService _authorityClaimService;
        private readonly AddressService _addressService;
        private readonly AuthenticationService _authenticationService;
        private readonly CustomPasswordValidator _passwordValidator;
        private readonly ICurrentUser _currentUser;

        public UserService(UserManager<User> userManager, RoleManager<Role> roleManager, UserQuery querySchema,
            DbContextFactory factory, Crypto crypto, ValidatorManager validator, IMapper mapper,
            AuthorityClaimService authorityClaimService, AddressService addressService,
            AuthenticationService authenticationService, CustomPasswordValidator passwordValidator, ICurrentUser currentUser) {
            _userManager = userManager;
            _roleManager = roleManager;
            _querySchema = querySchema;
            _factory = factory;
            _crypto = crypto;
            _validator = validator;
            _mapper = mapper;
            _authorityClaimService = authorityClaimService;
            _addressService = addressService;
            _authenticationService = authenticationService;
            _passwordValidator = passwordValidator;
            _currentUser = currentUser;
        }

        #region Gets

        public async Task<ServiceResult<UserDetailDto>> Get(int id) {
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<UserDetailDto>();

            var query = context.Users.AsNoTracking().Where(x => x.Id == id && !x.Deleted);
            result.Data = await _querySchema.SelectDetail(query).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.UserNotFound);

            return result;
        }

        public async Task<ServiceResult<List<UserDetailDto>>> GetAllDetail(UserParams prm) {
            await using var context = _factory.CreateDbContext();
            return await ToListResultAsync(context, _querySchema.SelectDetail(Filter(context, prm)), prm);
        }

        public async Task<ServiceResult<List<UserKeyValueDto>>> GetAllKeyValue(UserParams prm) {
            await using var context = _factory.CreateDbContext();
            return await ToListResultAsync(context, _querySchema.SelectKeyValue(Filter(context, prm)), prm);
        }

        public async Task<ServiceResult<List<UserDto>>> GetAllSummary(UserParams prm) {
            await using var context = _factory.CreateDbContext();
            return await ToListResultAsync(context, _querySchema.SelectSummary(Filter(context, prm)), prm);
        }

        /// <summary>
        /// The list behind the login screen, so it carries no contact data.
        /// </summary>
        public async Task<ServiceResult<List<UserPublicDto>>> PublicGetAll(PublicUserParams prm) {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<UserPublicDto>>();

            var query = Search(context.Users.AsNoTracking().Where(x => x.Deleted == prm.Deleted), prm.Search);
            query = _querySchema.FilterPublic(query, prm);
            result.Data = await _querySchema.SelectPublic(query).ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.UserNotFound);

            return result;
        }

        public async Task<ServiceResult<CashierDetailDto>> GetCashierDetail(int userId) {
            ProcessCheckManager.CheckIdError(userId);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<CashierDetailDto>();

            var query = context.CashierDetails.AsNoTracking().Where(x => x.UserId == userId);
            result.Data = await _querySchema.SelectCashierDetail(query).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.DataNotFound);

            return result;
        }

        public async Task<ServiceResult<WaiterDetailDto>> GetWaiterDetail(int userId) {
            ProcessCheckManager.CheckIdError(userId);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<WaiterDetailDto>();

            var query = context.WaiterDetails.AsNoTracking().Where(x => x.UserId == userId);
            result.Data = await _querySchema.SelectWaiterDetail(query).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.DataNotFound);

            return result;
        }

        /// <summary>
        /// Caller id lookup: the number is matched exactly against the customer's phone, alternative
        /// phone and the phones of the customer's live addresses. Several customers may share a
        /// number, so a list is returned; no match raises UserNotFound.
        /// </summary>
        public async Task<ServiceResult<List<UserDetailDto>>> FindCallerCustomerByPhoneNumber(string phoneNumber, int organizationId) {
            ProcessCheckManager.RaiseConditionalError(string.IsNullOrWhiteSpace(phoneNumber), ErrorTypeEnum.DataValidationFailed);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<UserDetailDto>>();

            var phone = phoneNumber.Trim();
            var query = CallerCustomers(context.Users.AsNoTracking(), organizationId)
                .Where(x => x.PhoneNumber == phone || x.AltPhoneNumber == phone ||
                            x.Addresses.Any(y => !y.Address.Deleted &&
                                                 (y.Address.PhoneNumber == phone || y.Address.AltPhoneNumber == phone)));
            result.Data = await _querySchema.SelectDetail(query).ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.UserNotFound);

            return result;
        }

        public async Task<ServiceResult<List<AuthorityClaimDto>>> GetAllUserClaims(int id, int languageId) {
            ProcessCheckManager.CheckIdError(id);
            var claims = await _authorityClaimService.GetAllUserClaimsAsync(id, languageId);
            return new ServiceResult<List<AuthorityClaimDto>>(_mapper.Map<List<AuthorityClaimDto>>(claims.Data));
        }

        #endregion

        #region Save

        /// <summary>
        /// Adds a user of any role. A missing PIN (0) falls back to AppConfig.DefaultEmployeePin.
        /// Only a branch office admin names the organizations it manages; every other role manages
        /// the organization it is created in.
        /// </summary>
        public async Task<ServiceResult<UserDetailDto>> AddAsync(UserCreateDto data, int organizationId) {
            ProcessCheckManager.CheckValidation(_validator.Validate<UserCreateValidator>(data));
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var role = await GetRoleAsync(data.RoleId);

            var user = _mapper.Map<User>(data);
            // The profile copies the plain password into PasswordHash; it is dropped here and
            // CreateAsync stores the hash.
            user.PasswordHash = null;
            user.Pin = _crypto.CreateHash((data.Pin > 0 ? data.Pin : AppConfig.DefaultEmployeePin).ToString());
            user.AltPhoneNumber = string.Empty;
            user.Deleted = false;
            user.DefaultTranslateLanguageId = AppConfig.SystemLanguageId;
            user.CreateDate = DateTime.Now;
            user.UpdateDate = DateTime.Now;
            user.OrganizationId = organizationId;

            // The organization list is checked before the user exists, so a bad list adds nothing.
            await using (var context = _factory.CreateDbContext()) {
                await ManagedOrganizationIdsAsync(context, user, role);
            }
            await CheckPasswordRulesAsync(user, data.Password, customRules: false);
            await CheckUserNameFreeAsync(data.UserName);

            var createStatus = await _userManager.CreateAsync(user, data.Password);
            ProcessCheckManager.CheckIdentityValidation(createStatus, ErrorTypeEnum.DataSaveFailed);

            await UserRoleAdd(user, role);
            await AssignOrganizationManagement(user, role);
            await AddEmployeeDetailAsync(user.Id, role.Id);

            return await Get(user.Id);
        }

        public async Task<ServiceResult<UserDetailDto>> AddEmployee(EmployeeCreateDto data, int organizationId) {
            ProcessCheckManager.CheckValidation(_validator.Validate<EmployeeCreateValidator>(data));
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.RaiseConditionalError(!EmployeeRoleIds.Contains(data.RoleId), ErrorTypeEnum.EmployeeRoleRequired);
            var role = await GetRoleAsync(data.RoleId);

            var user = new User {
                Name = data.Name,
                LastName = data.LastName,
                UserName = data.UserName,
                Email = data.Email,
                PhoneNumber = data.PhoneNumber,
                AltPhoneNumber = string.Empty,
                Pin = _crypto.CreateHash(data.Pin.ToString()),
                Active = data.Active,
                Deleted = false,
                DefaultTranslateLanguageId = AppConfig.SystemLanguageId,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                OrganizationId = organizationId
            };
            await CheckPasswordRulesAsync(user, data.Password, customRules: false);
            await CheckUserNameFreeAsync(data.UserName);

            // As in CourierService, the role, organization and detail rows are added after Identity
            // has created the user, in separate calls.
            var createStatus = await _userManager.CreateAsync(user, data.Password);
            ProcessCheckManager.CheckIdentityValidation(createStatus, ErrorTypeEnum.DataSaveFailed);

            await UserRoleAdd(user, role);
            await AssignOrganizationManagement(user, role);
            await AddEmployeeDetailAsync(user.Id, role.Id);

            return await Get(user.Id);
        }

        /// <summary>
        /// Self sign-up of a customer, who logs in with user name or e-mail and password. The PIN
        /// stays empty, which no PIN hash matches.
        /// </summary>
        public async Task<ServiceResult<UserDetailDto>> Register(CustomerRegisterDto data, int organizationId) {
            ProcessCheckManager.CheckValidation(_validator.Validate<CustomerRegisterCreateValidator>(data));
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var role = await GetRoleAsync((int)RoleEnum.Customer);

            var user = _mapper.Map<User>(data);
            // As in AddAsync, the plain password the profile copies is not kept.
            user.PasswordHash = null;
            user.Pin = string.Empty;
            user.AltPhoneNumber = string.Empty;
            user.Active = true;
            user.Deleted = false;
            user.DefaultTranslateLanguageId = AppConfig.SystemLanguageId;
            user.CreateDate = DateTime.Now;
            user.UpdateDate = DateTime.Now;
            user.OrganizationId = organizationId;
            await CheckPasswordRulesAsync(user, data.Password, customRules: true);
            await CheckUserNameFreeAsync(data.UserName);

            var createStatus = await _userManager.CreateAsync(user, data.Password);
            ProcessCheckManager.CheckIdentityValidation(createStatus, ErrorTypeEnum.DataSaveFailed);

            await UserRoleAdd(user, role);
            await AssignOrganizationManagement(user, role);

            return await Get(user.Id);
        }

        /// <summary>
        /// A customer taken on the phone. It cannot log in: the user name is a generated unique key,
        /// and there is no password and no PIN.
        /// </summary>
        public async Task<ServiceResult<UserDetailDto>> AddCallerCustomer(CallerCustomerCreateDto data, int organizationId) {
            ProcessCheckManager.CheckValidation(_validator.Validate<CallerCustomerCreateValidator>(data));
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var role = await GetRoleAsync((int)RoleEnum.Customer);

            var user = new User {
                Name = data.Name,
                LastName = data.LastName ?? string.Empty,
                UserName = _crypto.GetGuid(),
                PhoneNumber = data.PhoneNumber,
                AltPhoneNumber = data.AltPhoneNumber ?? string.Empty,
                Pin = string.Empty,
                Active = true,
                Deleted = false,
                DefaultTranslateLanguageId = AppConfig.SystemLanguageId,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                OrganizationId = organizationId
            };

            var createStatus = await _userManager.CreateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(createStatus, ErrorTypeEnum.DataSaveFailed);

            await UserRoleAdd(user, role);
            await AssignOrganizationManagement(user, role);
            if (data.Address != null) {
                await _addressService.AddUserAddressAsync(ToUserAddress(user.Id, data));
            }

            return await Get(user.Id);
        }

        /// <summary>
        /// Gives the user the role and the role's authority claims, each with the status it has on
        /// the role. The user's earlier claims are replaced; a role without claims leaves none.
        /// </summary>
        public async Task<ProcessResult> UserRoleAdd(User user, Role role) {
            var roleStatus = await _userManager.AddToRoleAsync(user, role.Name);
            ProcessCheckManager.CheckIdentityValidation(roleStatus, ErrorTypeEnum.RoleSaveForUserFailed);

            await using var context = _factory.CreateDbContext();
            var roleClaims = await context.RoleAuthorityClaims.AsNoTracking()
                .Where(x => x.RoleId == role.Id)
                .Select(x => new AuthorityClaim { Id = x.AuthorityClaimId, Status = x.Status })
                .ToListAsync();

            if (roleClaims.Count > 0) {
                await _authorityClaimService.UpdateUserRoleClaimsAsync(user.Id, roleClaims);
            }
            else {
                context.UserAuthorityClaims.RemoveRange(await context.UserAuthorityClaims.Where(x => x.UserId == user.Id).ToListAsync());
                await context.SaveChangesAsync();
            }

            return ProcessResult.Success();
        }

        /// <summary>
        /// Writes the organizations the user may work in (the ManageOrganizations token claim that
        /// ManageOrganizationFilter checks). A branch office admin gets the ids in
        /// user.ManageOrganizationIds, which must be live branches; any other role gets the user's own
        /// organization. Rows already in place are kept, others are added or removed.
        /// </summary>
        public async Task<ProcessResult> AssignOrganizationManagement(User user, Role role) {
            await using var context = _factory.CreateDbContext();
            var organizationIds = await ManagedOrganizationIdsAsync(context, user, role);

            var current = await context.ManageOrganizations.Where(x => x.UserId == user.Id).ToListAsync();
            context.ManageOrganizations.RemoveRange(current.Where(x => !organizationIds.Contains(x.OrganizationId)));
            await context.ManageOrganizations.AddRangeAsync(organizationIds
                .Where(id => current.All(x => x.OrganizationId != id))
                .Select(id => new ManageOrganization { OrganizationId = id, UserId = user.Id }));
            await context.SaveChangesAsync();

            return ProcessResult.Success();
        }

        #endregion

        #region Update

        public async Task<ServiceResult<UserDetailDto>> Update(int id, UserUpdateDto data) {
            ProcessCheckManager.CheckValidation(_validator.Validate<UserUpdateValidator>(data));
            var user = await GetUserEntityAsync(id);
            await CheckUserNameFreeAsync(data.UserName, id);

            _mapper.Map(data, user);
            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);

            return await Get(id);
        }

        public async Task<ServiceResult<UserDetailDto>> UpdateEmployee(int id, EmployeeUpdateDto data) {
            ProcessCheckManager.CheckValidation(_validator.Validate<EmployeeUpdateValidator>(data));
            var user = await GetUserEntityAsync(id);
            await CheckUserNameFreeAsync(data.UserName, id);

            user.Name = data.Name;
            user.LastName = data.LastName;
            user.UserName = data.UserName;
            user.Email = data.Email;
            user.Active = data.Active;
            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);

            // A deactivated employee is signed out everywhere.
            if (!user.Active) {
                await _authenticationService.RemoveAllClientAsync(user.Id);
            }

            return await Get(id);
        }

        public async Task<ServiceResult<CashierDetailDto>> UpdateCashierDetail(int detailId, CashierDetailUpdateDto data) {
            ProcessCheckManager.CheckIdError(detailId);
            await using var context = _factory.CreateDbContext();

            var detail = await context.CashierDetails.Where(x => x.Id == detailId).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(detail, ErrorTypeEnum.DataNotFound);
            detail.PaymentDiscount = data.PaymentDiscount;
            detail.PaymentMaxDiscount = data.PaymentMaxDiscount;
            detail.PaymentCancel = data.PaymentCancel;
            detail.OrderDelete = data.OrderDelete;
            detail.OrderProductDelete = data.OrderProductDelete;
            detail.OrderProductFree = data.OrderProductFree;
            detail.EndOfDayAction = data.EndOfDayAction;
            detail.OrderTransfer = data.OrderTransfer;
            detail.OrderPrint = data.OrderPrint;
            ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(detail));

            return await GetCashierDetail(detail.UserId);
        }

        public async Task<ServiceResult<WaiterDetailDto>> UpdateWaiterDetail(int detailId, WaiterDetailUpdateDto data) {
            ProcessCheckManager.CheckIdError(detailId);
            await using var context = _factory.CreateDbContext();

            var detail = await context.WaiterDetails.Where(x => x.Id == detailId).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(detail, ErrorTypeEnum.DataNotFound);
            detail.OrderDelete = data.OrderDelete;
            detail.OrderProductDelete = data.OrderProductDelete;
            detail.OrderProductFree = data.OrderProductFree;
            detail.EndOfDayAction = data.EndOfDayAction;
            detail.OrderTransfer = data.OrderTransfer;
            detail.OrderPrint = data.OrderPrint;
            ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(detail));

            return await GetWaiterDetail(detail.UserId);
        }

        /// <summary>
        /// Only a customer of the given organization can be updated here. With AddressId the
        /// customer's own address is overwritten by Address; without it Address is added as a new
        /// one.
        /// </summary>
        public async Task<ServiceResult<UserDetailDto>> UpdateCallerCustomer(int id, CallerCustomerUpdateDto data, int organizationId) {
            ProcessCheckManager.CheckValidation(_validator.Validate<CallerCustomerUpdateValidator>(data));
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            var user = await CallerCustomers(_userManager.Users, organizationId).Where(x => x.Id == id).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(user, ErrorTypeEnum.UserNotFound);
            user.Name = data.Name;
            user.LastName = data.LastName ?? string.Empty;
            user.PhoneNumber = data.PhoneNumber;
            user.AltPhoneNumber = data.AltPhoneNumber ?? string.Empty;
            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);

            if (data.Address != null) {
                if (data.AddressId.HasValue) {
                    await using var context = _factory.CreateDbContext();
                    var ownAddress = await context.UserAddresses.AnyAsync(x => x.UserId == id && x.AddressId == data.AddressId.Value);
                    ProcessCheckManager.RaiseConditionalError(!ownAddress, ErrorTypeEnum.AddressNotFound);
                    await _addressService.UpdateAsync(data.AddressId.Value, ToAddress(data));
                }
                else {
                    await _addressService.AddUserAddressAsync(ToUserAddress(id, data));
                }
            }

            return await Get(id);
        }

        /// <summary>
        /// Only the fields given (not null) change.
        /// </summary>
        public async Task<ServiceResult<UserDetailDto>> Patch(int id, UserPatchParams prm) {
            var user = await GetUserEntityAsync(id);

            if (prm.Email != null) {
                ProcessCheckManager.RaiseConditionalError(!new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(prm.Email),
                    ErrorTypeEnum.DataValidationFailed);
                user.Email = prm.Email;
            }

            if (prm.UserName != null) {
                await CheckUserNameFreeAsync(prm.UserName, id);
                user.UserName = prm.UserName;
            }

            if (prm.PhoneNumber != null) {
                user.PhoneNumber = prm.PhoneNumber;
            }

            if (prm.DefaultTranslateLanguageId.HasValue) {
                await using var context = _factory.CreateDbContext();
                var languageExists = await context.Languages.AnyAsync(x => x.Id == prm.DefaultTranslateLanguageId.Value);
                ProcessCheckManager.RaiseConditionalError(!languageExists, ErrorTypeEnum.LanguageNotFound);
                user.DefaultTranslateLanguageId = prm.DefaultTranslateLanguageId.Value;
            }

            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);

            return await Get(id);
        }

        /// <summary>
        /// The user proves the account with user name or e-mail and the current password. Every
        /// session of the user ends, so the new password is needed at the next login.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PatchPassword(int id, PasswordChangeDto data) {
            ProcessCheckManager.RaiseConditionalError(string.IsNullOrWhiteSpace(data.EmailorUserName), ErrorTypeEnum.UserNameOrEmailRequired);
            var user = await GetUserEntityAsync(id);

            var login = data.EmailorUserName.Trim();
            var accountMatches = _userManager.NormalizeName(login) == user.NormalizedUserName ||
                                 _userManager.NormalizeEmail(login) == user.NormalizedEmail;
            ProcessCheckManager.RaiseConditionalError(!accountMatches, ErrorTypeEnum.UserNameOrMailNotFound);
            var passwordValid = await _userManager.CheckPasswordAsync(user, data.Password ?? string.Empty);
            ProcessCheckManager.RaiseConditionalError(!passwordValid, ErrorTypeEnum.PasswordIsIncorrect);
            await CheckPasswordRulesAsync(user, data.NewPassword, customRules: true);

            var changeStatus = await _userManager.ChangePasswordAsync(user, data.Password, data.NewPassword);
            ProcessCheckManager.CheckIdentityValidation(changeStatus, ErrorTypeEnum.DataUpdateFailed);
            await _authenticationService.RemoveAllClientAsync(user.Id);

            return ServiceResult.Success();
        }

        /// <summary>
        /// An admin sets a new password without the current one; the user's sessions end.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PatchUserPassword(int id, PasswordDto data) {
            var user = await GetUserEntityAsync(id);
            await CheckPasswordRulesAsync(user, data.NewPassword, customRules: true);

            var resetToken = await _userManager.GeneratePasswordResetTokenAsync(user);
            var resetStatus = await _userManager.ResetPasswordAsync(user, resetToken, data.NewPassword);
            ProcessCheckManager.CheckIdentityValidation(resetStatus, ErrorTypeEnum.DataUpdateFailed);
            await _authenticationService.RemoveAllClientAsync(user.Id);

            return ServiceResult.Success();
        }

        /// <summary>
        /// Stores the PIN hashed the way PinLoginAsync checks it; the user's sessions end.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PatchPin(int id, UserPinUpdateDto data) {
            ProcessCheckManager.CheckValidation(_validator.Validate<UserPinUpdateValidator>(data));
            var user = await GetUserEntityAsync(id);

            user.Pin = _crypto.CreateHash(data.Pin.ToString());
            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);
            await _authenticationService.RemoveAllClientAsync(user.Id);

            return ServiceResult.Success();
        }

        /// <summary>
        /// Login refuses an inactive user; deactivating also ends the sessions already open.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PatchActiveUser(int id, UserActiveDto data) {
            var user = await GetUserEntityAsync(id);

            user.Active = data.Active;
            user.UpdateDate = DateTime.Now;
            var updateStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataUpdateFailed);
            if (!data.Active) {
                await _authenticationService.RemoveAllClientAsync(user.Id);
            }

            return ServiceResult.Success();
        }

        /// <summary>
        /// Replaces the user's role, its claims and managed organizations (checked first, so a bad
        /// organization list changes nothing), and adds the detail record of an employee role. The
        /// open access tokens are refused afterwards, so clients refresh them with the new role.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PatchUserRole(int id, UserRoleDto data) {
            var user = await GetUserEntityAsync(id);
            var role = await GetRoleAsync(data.RoleId);

            user.ManageOrganizationIds = data.ManageOrganizationIds;
            await AssignOrganizationManagement(user, role);

            var currentRoles = await _userManager.GetRolesAsync(user);
            if (currentRoles.Count > 0) {
                var removeStatus = await _userManager.RemoveFromRolesAsync(user, currentRoles);
                ProcessCheckManager.CheckIdentityValidation(removeStatus, ErrorTypeEnum.RoleSaveForUserFailed);
            }
            await UserRoleAdd(user, role);
            await AddEmployeeDetailAsync(user.Id, role.Id);
            await _authenticationService.UpdateAllClientSecurityStampAsync(user.Id, onlyTokenSecurityStamp: true);

            return ServiceResult.Success();
        }

        /// <summary>
        /// Sets the status of claims the user already has. The open access tokens are refused
        /// afterwards, so clients refresh them with the new claims.
        /// </summary>
        public async Task<ProcessResult> UpdateUserClaims(int id, List<AuthorityClaimUpdateDto> authorityClaims) {
            ProcessCheckManager.CheckIdError(id);
            ProcessCheckManager.RaiseConditionalError(authorityClaims == null || authorityClaims.Count == 0, ErrorTypeEnum.DataValidationFailed);

            var result = await _authorityClaimService.UpdateUserClaimsAsync(id, authorityClaims);
            await _authenticationService.UpdateAllClientSecurityStampAsync(id, onlyTokenSecurityStamp: true);

            return result;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Soft delete. Refused, with ErrorCode set and nothing changed, when the users are the same
        /// or the user's role ranks the same as or above the caller's; a central office admin may
        /// delete any other user. The deleted user's sessions end.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> Delete(int id) {
            var user = await GetUserEntityAsync(id);

            var callerScore = await RoleScoreAsync(_currentUser.Id);
            var userScore = await RoleScoreAsync(id);
            if (id == _currentUser.Id ||
                (callerScore != (int)RoleScoreEnum.CentralOfficeAdmin && userScore >= callerScore)) {
                return new ServiceResult<ProcessResult> { ErrorCode = ErrorTypeEnum.AuthorizationError };
            }

            user.Deleted = true;
            user.Active = false;
            user.UpdateDate = DateTime.Now;
            var deleteStatus = await _userManager.UpdateAsync(user);
            ProcessCheckManager.CheckIdentityValidation(deleteStatus, ErrorTypeEnum.DataDeleteFailed);
            await _authenticationService.RemoveAllClientAsync(user.Id);

            return ServiceResult.Success();
        }

        #endregion

        #region Helpers

        private async Task<User> GetUserEntityAsync(int id) {
            ProcessCheckManager.CheckIdError(id);
            var user = await _userManager.Users.Where(x => x.Id == id && !x.Deleted).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(user, ErrorTypeEnum.UserNotFound);
            return user;
        }

        /// <summary>
        /// User names are unique (Identity refuses a taken one with a bare save failure), so a name
        /// held by another user, deleted or not, is reported as NameAlreadyExists.
        /// </summary>
        public async Task CheckUserNameFreeAsync(string userName, int userId = 0) {
            var owner = await _userManager.FindByNameAsync(userName ?? string.Empty);
            ProcessCheckManager.RaiseConditionalError(owner != null && owner.Id != userId, ErrorTypeEnum.NameAlreadyExists);
        }

        private async Task<Role> GetRoleAsync(int roleId) {
            var role = await _roleManager.Roles.Where(x => x.Id == roleId && !x.Deleted).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(role, ErrorTypeEnum.UserRoleNotFound);
            return role;
        }

        /// <summary>
        /// The highest RoleScore among the user's roles, 0 for a user without roles.
        /// </summary>
        private async Task<int> RoleScoreAsync(int userId) {
            var score = await _roleManager.Roles.Where(x => x.Users.Any(y => y.UserId == userId))
                .Select(x => (int?)x.RoleScore).MaxAsync();
            return score ?? 0;
        }

        private IQueryable<User> Filter(PrisarelContext context, UserParams prm) {
            // Deleted is compared for equality, so a listing holds live users or deleted ones.
            var query = context.Users.AsNoTracking().Where(x => x.Deleted == prm.Deleted);
            return _querySchema.Filter(Search(query, prm.Search), prm);
        }

        /// <summary>
        /// An empty search term applies no filter; otherwise any of the names, e-mail or phone may
        /// contain it.
        /// </summary>
        private static IQueryable<User> Search(IQueryable<User> query, string search) {
            if (string.IsNullOrEmpty(search)) {
                return query;
            }

            return query.Where(x => x.Name.Contains(search) || x.LastName.Contains(search) || x.UserName.Contains(search) ||
                                    x.Email.Contains(search) || x.PhoneNumber.Contains(search));
        }

        private static async Task<ServiceResult<List<T>>> ToListResultAsync<T>(PrisarelContext context, IQueryable<T> query, UserParams prm) where T : class {
            var result = new ServiceResult<List<T>>();

            // As in the other services, a page may be empty; only the unpaged list must hold a row.
            if (prm.Pagination) {
                return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(query, prm));
            }

            result.Data = await query.ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.UserNotFound);
            return result;
        }

        private static IQueryable<User> CallerCustomers(IQueryable<User> users, int organizationId) {
            return users.Where(x => !x.Deleted && x.OrganizationId == organizationId &&
                                    x.Roles.Any(y => y.RoleId == (int)RoleEnum.Customer));
        }

        /// <summary>
        /// The address phones default to the customer's own, since an address row needs a phone.
        /// </summary>
        private static AddressCreateDto ToAddress(CallerCustomerCreateDto data) {
            return new AddressCreateDto {
                Name = data.Address.Name ?? string.Empty,
                CountryId = data.Address.CountryId,
                ProvinceId = data.Address.ProvinceId,
                TakeawayAreaId = data.Address.TakeawayAreaId,
                District = data.Address.District,
                GeneralAddress = data.Address.GeneralAddress,
                Latitude = data.Address.Latitude,
                Longitude = data.Address.Longitude,
                PhoneNumber = data.Address.PhoneNumber ?? data.PhoneNumber,
                AltPhoneNumber = data.Address.AltPhoneNumber ?? data.AltPhoneNumber ?? string.Empty
            };
        }

        private static UserAddressCreateDto ToUserAddress(int userId, CallerCustomerCreateDto data) {
            var address = ToAddress(data);
            return new UserAddressCreateDto {
                UserId = userId,
                Name = address.Name,
                CountryId = address.CountryId,
                ProvinceId = address.ProvinceId,
                TakeawayAreaId = address.TakeawayAreaId,
                District = address.District,
                GeneralAddress = address.GeneralAddress,
                Latitude = address.Latitude,
                Longitude = address.Longitude,
                PhoneNumber = address.PhoneNumber,
                AltPhoneNumber = address.AltPhoneNumber
            };
        }

        /// <summary>
        /// The organizations the user is to manage under the role; throws when the request does not
        /// fit the role.
        /// </summary>
        private static async Task<List<int>> ManagedOrganizationIdsAsync(PrisarelContext context, User user, Role role) {
            var requested = (user.ManageOrganizationIds ?? Array.Empty<int>()).Distinct().ToList();
            if (role.Id != (int)RoleEnum.BranchOfficeAdmin) {
                // Other roles manage only their own organization, which a client may still send.
                ProcessCheckManager.RaiseConditionalError(requested.Any(x => x != user.OrganizationId), ErrorTypeEnum.ManageOrganizationFailureAssigned);
                return new List<int> { user.OrganizationId };
            }

            ProcessCheckManager.RaiseConditionalError(requested.Count == 0, ErrorTypeEnum.ManageOrganizationRequired);
            var organizations = await context.Organizations.AsNoTracking()
                .Where(x => requested.Contains(x.Id) && !x.Deleted).ToListAsync();
            ProcessCheckManager.RaiseConditionalError(organizations.Count != requested.Count, ErrorTypeEnum.OrganizationNotFound);
            ProcessCheckManager.RaiseConditionalError(organizations.Any(x => !x.IsBranch), ErrorTypeEnum.BranchAdminNotManageCentral);
            return requested;
        }

        /// <summary>
        /// Adds the detail record of an employee role (cashier, waiter, courier) unless the user has
        /// it already; other roles have none. A new cashier or waiter starts with every permission
        /// off and no discount limit, until an admin sets them.
        /// </summary>
        private async Task AddEmployeeDetailAsync(int userId, int roleId) {
            await using var context = _factory.CreateDbContext();
            switch ((RoleEnum)roleId) {
                case RoleEnum.Cashier:
                    if (!await context.CashierDetails.AnyAsync(x => x.UserId == userId)) {
                        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(new CashierDetail { UserId = userId }));
                    }
                    break;
                case RoleEnum.Waiter:
                    if (!await context.WaiterDetails.AnyAsync(x => x.UserId == userId)) {
                        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(new WaiterDetail { UserId = userId }));
                    }
                    break;
                case RoleEnum.Courier:
                    if (!await context.CourierDetails.AnyAsync(x => x.CourierId == userId)) {
                        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(new CourierDetail { CourierId = userId, ReceivedPayment = 0 }));
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs Identity's password validators and, with customRules, CustomPasswordValidator, and
        /// reports every broken rule at once as validation errors.
        /// </summary>
        private async Task CheckPasswordRulesAsync(User user, string password, bool customRules) {
            IEnumerable<IPasswordValidator<User>> validators = customRules
                ? _userManager.PasswordValidators.Append(_passwordValidator)
                : _userManager.PasswordValidators;

            var errors = new List<ValidationErrorResult>();
            foreach (var validator in validators) {
                var check = await validator.ValidateAsync(_userManager, user, password ?? string.Empty);
                errors.AddRange(check.Errors.Select(x => new ValidationErrorResult {
                    ValidationType = x.Code,
                    ValidationMessage = x.Description
                }));
            }

            ProcessCheckManager.RaiseConditionalError(errors.Count > 0, ErrorTypeEnum.DataValidationFailed, errors);
        }

        #endregion
    }
}
