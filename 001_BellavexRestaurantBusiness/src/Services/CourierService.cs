/*
 * Manages couriers, which are users holding the courier role. It reads them through a detail
 * projection, creates and edits their accounts, and keeps a running payment total on each
 * courier's detail row along with a log of payment entries. User reads go through the Identity
 * user manager, while payment work opens its own context from the factory.
 * PatchReceivedPaymentAsync changes the total and writes a log row through AddCourierLog on one
 * context inside one transaction, then commits before re-reading the courier. Each method that
 * returns a courier reads it back with GetAsync.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Courier.Dto;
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

public class CourierService
{
    private readonly UserManager<User> _userManager;
    private readonly RoleManager<Role> _roleManager;
    /// <summary>
    /// Supplies the projection from users to CourierDto that both courier reads use.
    /// </summary>
    private readonly UserQuery _querySchema;
    private readonly DbContextFactory _factory;
    private readonly AppConfig _config;
    private readonly Crypto _crypto;
    private readonly ValidatorManager _validator;
    private readonly UserService _userService;

    public CourierService(UserManager<User> userManager, RoleManager<Role> roleManager, UserQuery querySchema,
        DbContextFactory factory, AppConfig config, Crypto crypto, ValidatorManager validator, UserService userService)
    {
        _userManager = userManager;
        _roleManager = roleManager;
        _querySchema = querySchema;
        _factory = factory;
        _config = config;
        _crypto = crypto;
        _validator = validator;
        _userService = userService;
    }

    #region Gets

    public async Task<ServiceResult<CourierDto>> GetAsync(int courierId)
    {
        var result = new ServiceResult<CourierDto>();

        // Requires the courier role as well as the id, so a user id of another role ends in
        // CourierNotFound. An enum's GetHashCode gives its underlying integer, which is compared
        // with RoleId.
        var query = _userManager.Users
            .AsNoTracking()
            .Where(x => x.Id == courierId && x.Roles.Any(y => y.RoleId == RoleEnum.Courier.GetHashCode()));
        var courier = await _querySchema.SelectCourierDetail(query).FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(courier, ErrorTypeEnum.CourierNotFound);
        result.Data = courier;

        return result;
    }

    public async Task<ServiceResult<List<CourierDto>>> GetAllAsync(CourierParams prm)
    {
        var result = new ServiceResult<List<CourierDto>>();

        // Deleted must equal the flag exactly, so one call returns either live couriers or deleted
        // ones, never both.
        var query = _userManager.Users.AsNoTracking()
            .Where(x => x.Roles.Any(y => y.RoleId == RoleEnum.Courier.GetHashCode()) && x.Deleted == prm.Deleted);

        // A null or empty search adds no filter; otherwise it is a substring match on first name,
        // last name or email.
        if (!String.IsNullOrEmpty(prm.Search))
        {
            query = query.Where(x => x.Name.Contains(prm.Search) ||
                                     x.LastName.Contains(prm.Search) ||
                                     x.Email.Contains(prm.Search));
        }

        var courier = await _querySchema.SelectCourierDetail(query).ToListAsync();
        ProcessCheckManager.CheckGetAllError(courier, ErrorTypeEnum.CourierNotFound);
        result.Data = courier;

        return result;
    }

    public async Task<ServiceResult<List<CourierPaymentLog>>> GetAllCourierLogAsync(int courierId, CourierLogParams prm)
    {
        var result = new ServiceResult<List<CourierPaymentLog>>();

        await using var context = _factory.CreateDbContext();
        var query = context.CourierPaymentLogs
            .AsNoTracking()
            .Where(x => x.CourierId == courierId && x.IsOrderTransaction == prm.IsOrderTransaction);

        if (prm.StartDate.HasValue)
        {
            // Both date bounds are exclusive, so a log created exactly at StartDate or EndDate is
            // left out.
            query = query.Where(x => x.CreateDate > prm.StartDate.Value);
        }

        if (prm.EndDate.HasValue)
        {
            query = query.Where(x => x.CreateDate < prm.EndDate.Value);
        }

        // Zero or a negative id means any payment method.
        if (prm.PaymentMethodId > 0)
        {
            query = query.Where(x => x.PaymentMethodId == prm.PaymentMethodId);
        }

        // Limit caps the row count only when no date bound is given; with either bound set, every
        // matching row comes back.
        if (!prm.EndDate.HasValue && !prm.StartDate.HasValue)
        {
            query = query.Take(prm.Limit);
        }

        var data = await query.ToListAsync();

        ProcessCheckManager.CheckGetAllError(data, ErrorTypeEnum.DataNotFound);
        result.Data = data;

        return result;
    }

    public async Task<ServiceResult<CourierDto>> PatchReceivedPaymentAsync(int courierId, CourierPaymentPatchDto data)
    {
        await using var context = _factory.CreateDbContext();

        // The transaction covers both the detail update and the log insert, so a failure in either
        // rolls back both.
        var transactionWrapper = context.BeginTransactionWrapper();
        var receivedPayment = data.ReceivedPayment;

        try
        {
            var courierDetail = await context.CourierDetails.Where(x => x.CourierId == courierId).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(courierDetail, ErrorTypeEnum.DataNotFound);
            // The sign of the input is dropped, and direction comes only from Pay. Example:
            // ReceivedPayment -50 with Pay false makes the amount 50, lowers the total by 50 and
            // logs -50.
            if (data.ReceivedPayment < 0)
            {
                receivedPayment = -1 * receivedPayment;
            }

            decimal paymentAmount;
            if (data.Pay)
            {
                courierDetail!.ReceivedPayment += receivedPayment;
                paymentAmount = receivedPayment;
            }
            else
            {
                courierDetail!.ReceivedPayment -= receivedPayment;
                paymentAmount = -1 * receivedPayment;
            }

            ProcessCheckManager.CheckUpdateError(await context.UpdateAsyncExt(courierDetail!));
            //* kurye log
            var prm = new CreateCourierLogParams
            {
                CourierId = courierId,
                PaymentAmount = paymentAmount,
                IsOrderTransaction = false,
                PaymentMethodId = 0,
                OrderId = null
            };
            // Passing this context puts the log insert inside the same transaction as the total
            // update.
            await AddCourierLog(prm, context);

            await transactionWrapper.CommitAsync();
            // Runs after commit, so the returned courier shows the new total.
            return await GetAsync(courierId);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "Kurye ödeme alındığında hata oluştu.");
            await transactionWrapper.RollbackAsync();
            // Rethrows after rollback so the caller still gets the original exception.
            throw;
        }
    }

    /// <summary>
    /// Writes one payment log row on the caller's context, so it joins whatever transaction that
    /// context holds. The courier's names and the payment method name are copied into the row, so
    /// the log keeps the values as they were at write time.
    /// </summary>
    public async Task<ProcessResult> AddCourierLog(CreateCourierLogParams prm, PrisarelContext context)
    {
        var result = new ProcessResult() { };

        var courier = await context.Users
            .AsNoTracking()
            .Where(x => x.Roles.Any(y => y.RoleId == RoleEnum.Courier.GetHashCode()) && x.Id == prm.CourierId)
            .FirstOrDefaultAsync();

        PaymentMethod payment;
        // With no method id given, the method whose SystemDefinedKey is 1 is used.
        // PatchReceivedPaymentAsync always passes 0, so manual payments take this branch.
        if (prm.PaymentMethodId <= 0)
        {
            payment = await context.PaymentMethods.Where(x => x.SystemDefinedKey == 1).FirstOrDefaultAsync();
        }
        else
        {
            payment = await context.PaymentMethods.Where(x => x.Id == prm.PaymentMethodId).FirstOrDefaultAsync();
        }

        var data = new CourierPaymentLog()
        {
            CourierId = prm.CourierId,
            CourierName = courier.Name,
            CourierLastName = courier.LastName,
            IsOrderTransaction = prm.IsOrderTransaction,
            CreateDate = DateTime.Now,
            PaymentMethodId = payment.Id,
            PaymentMethodName = payment.Name,
            PaymentAmount = prm.PaymentAmount,
            OrderId = prm.OrderId,
        };

        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(data));

        return result;
    }

    #endregion

    #region Save

    public async Task<ServiceResult<CourierDto>> AddAsync(CourierCreateDto data, int organizationId)
    {
        var result = new ServiceResult<User>();

        // Validation runs before any database read.
        ProcessCheckManager.CheckValidation(_validator.Validate<CourierCreateValidator>(data));

        var role = await _roleManager.Roles.Where(x => x.Id == RoleEnum.Courier.GetHashCode())
            .FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(role, ErrorTypeEnum.UserRoleNotFound);

        // The PIN is kept twice: hashed by Crypto into the Pin column, and as the Identity
        // password passed to CreateAsync below, which hashes it on its own.
        var hPin = _crypto.CreateHash(data.Pin.ToString());
        var user = new User
        {
            Name = data.Name,
            LastName = data.LastName ?? string.Empty,
            UserName = data.UserName,
            Email = null,
            Deleted = false,
            Active = data.Active,
            Pin = hPin,
            DefaultTranslateLanguageId = AppConfig.SystemLanguageId,
            LastLoginDate = default,
            CreateDate = DateTime.Now.ToLocalTime(),
            UpdateDate = DateTime.Now.ToLocalTime(),
            PhoneNumber = null,
            // The column takes no null; a courier has no alternative phone.
            AltPhoneNumber = string.Empty,
            CourierDetail = new CourierDetail
            {
                ReceivedPayment = 0
            },
            OrganizationId = organizationId
        };

        // The username is checked before CreateAsync, so a taken name fails before any user row is
        // written.
        await _userService.CheckUserNameFreeAsync(data.UserName);

        var createStatus = await _userManager.CreateAsync(user, data.Pin.ToString());
        ProcessCheckManager.CheckIdentityValidation(createStatus, ErrorTypeEnum.DataSaveFailed);

        // Role and organization links are added once the user exists, using the role row fetched
        // above.
        await _userService.UserRoleAdd(user, role);
        await _userService.AssignOrganizationManagement(user, role);

        // The re-read goes through GetAsync, which only finds the user because the courier role
        // was just assigned.
        return await GetAsync(user.Id);
    }

    public async Task<ServiceResult<CourierDto>> UpdateAsync(int id, CourierUpdateDto data)
    {
        var result = new ServiceResult<User>();

        ProcessCheckManager.CheckValidation(_validator.Validate<CourierUpdateValidator>(data));

        // Only a live courier is updated here; any other id is reported as CourierNotFound.
        var user = await _userManager.Users
            .Where(x => x.Id == id && !x.Deleted && x.Roles.Any(y => y.RoleId == RoleEnum.Courier.GetHashCode()))
            .FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(user, ErrorTypeEnum.CourierNotFound);
        await _userService.CheckUserNameFreeAsync(data.UserName, id);

        // Names, username and active flag change; PIN and email stay as they were.
        user.Name = data.Name;
        user.LastName = data.LastName;
        user.UserName = data.UserName;
        user.Active = data.Active;

        // The user was loaded without AsNoTracking, so the changes above are on the tracked entity
        // that UpdateAsync saves.
        var updateStatus = await _userManager.UpdateAsync(user);
        ProcessCheckManager.CheckIdentityValidation(updateStatus, ErrorTypeEnum.DataSaveFailed);

        return await GetAsync(user.Id);
    }

    #endregion
}
