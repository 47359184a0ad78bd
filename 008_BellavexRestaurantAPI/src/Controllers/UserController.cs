/*
 * Exposes HTTP endpoints for users, employees, cashier and waiter details, couriers and caller
 * customers, handing each request to UserService or CourierService and wrapping the outcome with
 * ResponseBuilder. Access is checked in two layers: attributes such as PolicyAuthorize and
 * ManageOrganizationFilter run before an action, and many actions then ask
 * ProcessRuleSetValidation whether the caller's role and id may act on the target. When that check
 * fails, the action returns 403 with _res.Forbidden() and the service is never called. The
 * caller's role and id come from HttpContext.Items, except in PinPassword, which reads them
 * through ICurrentUserAccessor. Creations answer 201 and other successes 200.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restoran.Contracts;
using Bellavex.Restaurant.Business.Services.Courier.Dto;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.API.Controllers
{
    /// <summary>
    /// ApiController makes model binding take the DTO parameters from the request body unless they
    /// carry an explicit source attribute, and the [Controller] token resolves to "User", so every
    /// route below sits under api/v1/User.
    /// </summary>
    [ApiController]
    [Route("api/v1/[Controller]")]
    public class UserController : ControllerBase
    {
        /// <summary>
        /// The services and helpers are injected once through the constructor and kept readonly, so
        /// the controller keeps no per-request state of its own beyond what it reads from
        /// HttpContext.
        /// </summary>
        private readonly UserService _userService;
        private readonly CourierService _courierService;
        private readonly ICurrentUserAccessor _currentUserAccessor;
        private readonly ProcessRuleSetValidation _processValidation;
        private readonly ResponseBuilder _res;
        public UserController(
            UserService userService, ProcessRuleSetValidation processValidation,
            ResponseBuilder res, CourierService courierService, ICurrentUserAccessor currentUserAccessor)
        {
            _userService = userService;
            _processValidation = processValidation;
            _res = res;
            _courierService = courierService;
            _currentUserAccessor = currentUserAccessor;
        }

        /// <summary>
        /// Before the service runs, AdminAddRuleSet compares the caller's role name with the RoleId
        /// requested for the new employee, so a caller cannot create an employee with a role the
        /// rule set refuses them; on refusal nothing reaches UserService.
        /// </summary>
        [HttpPost("employee")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Addition)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddEmployee(EmployeeCreateDto user, [FromHeader] int organizationId)
        {
            // ToString is called on the stored object, so a "Role" entry must already be present
            // in HttpContext.Items when the action runs; without it this line throws a
            // NullReferenceException.
            var roleName = HttpContext.Items["Role"].ToString();
            var isValidate = _processValidation.AdminAddRuleSet(roleName, user.RoleId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.AddEmployee(user,organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }
        /// <summary>
        /// PolicyEnum.All lets any role reach this action, so UserEditRuleSet is the real gate: it
        /// receives the target id, the caller's role and the caller's own id, the same three values
        /// used by every edit action below.
        /// </summary>
        [HttpPut("employee/{id}")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateEmployee(int id, EmployeeUpdateDto user)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            // The cast unboxes the stored object, so the "Id" entry must be a boxed int; a missing
            // entry or one of another type throws here before any validation happens.
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.UpdateEmployee(id, user);
            return Ok(_res.Success(result));
        }

        /// <summary>
        /// Unlike the employee update, no rule-set check runs here or in the waiter variant below;
        /// the Admin policy attribute is the only gate, and detailId is handed to the service
        /// exactly as routed.
        /// </summary>
        [HttpPut("cashier/detail/{detailId}")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateCashierDetail(int detailId,CashierDetailUpdateDto data)
        {
            var result = await _userService.UpdateCashierDetail(detailId, data);
            return Ok(_res.Success(result));
        }
        [HttpPut("waiter/detail/{detailId}")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateWaiterDetail(int detailId,WaiterDetailUpdateDto data)
        {
            var result = await _userService.UpdateWaiterDetail(detailId, data);
            return Ok(_res.Success(result));
        }

        /// <summary>
        /// Despite the method name, this returns the detail of the one waiter whose userId is in
        /// the route, through GetWaiterDetail; GetAllCashier below does the same for cashiers
        /// through GetCashierDetail.
        /// </summary>
        [HttpGet("waiter/{userId}/detail")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetAllWaiter(int userId)
        {
            return Ok(_res.Success(await _userService.GetWaiterDetail(userId)));
        }

        [HttpGet("cashier/{userId}/detail")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetAllCashier(int userId)
        {
            return Ok(_res.Success(await _userService.GetCashierDetail(userId)));
        }


        #region Courier
        /// <summary>
        /// CourierParams is bound from the query string and passed on unchanged, so any filtering
        /// of the list is decided inside CourierService.GetAllAsync.
        /// </summary>
        [HttpGet("courier")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetAllCourier([FromQuery] CourierParams prm)
        {
            return Ok(_res.Success(await _courierService.GetAllAsync(prm)));
        }
        [HttpGet("courier/{id}")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetCourier(int id)
        {
            return Ok(_res.Success(await _courierService.GetAsync(id)));
        }

        /// <summary>
        /// Cashiers as well as admins may create couriers, and unlike AddEmployee and Add there is
        /// no AdminAddRuleSet check; the header organization id is sent to the service with the DTO
        /// and the reply is 201.
        /// </summary>
        [HttpPost("courier")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Addition)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddCourier(CourierCreateDto user, [FromHeader] int organizationId)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var result = await _courierService.AddAsync(user, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }
        /// <summary>
        /// The courier id in the route is checked by UserEditRuleSet as the target id, exactly as
        /// employee and user updates are, before CourierService applies the change.
        /// </summary>
        [HttpPut("courier/{id}")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateCourier(int id, CourierUpdateDto user)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _courierService.UpdateAsync(id, user);
            return Ok(_res.Success(result));
        }

        /// <summary>
        /// The courier id from the route and the query-bound CourierLogParams are both passed to
        /// GetAllCourierLogAsync, so the log returned belongs to that one courier.
        /// </summary>
        [HttpGet("courier/{id}/log")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetAllCourierPaymentLog(int id, [FromQuery] CourierLogParams prm)
        {
            return Ok(_res.Success(await _courierService.GetAllCourierLogAsync(id, prm)));
        }

        /// <summary>
        /// The service call gives back nothing that is used here, so a completed call is answered
        /// with an empty _res.Success() body; exceptions from the service are not caught in this
        /// action.
        /// </summary>
        [HttpPatch("courier/{id}/payment")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PatchCourierPaymentLog(int id, CourierPaymentPatchDto data)
        {
            await _courierService.PatchReceivedPaymentAsync(id, data);
            return Ok(_res.Success());
        }
        #endregion

        /// <summary>
        /// Although this only looks a record up, it is guarded by the Update claim rather than
        /// Read; the phone number comes from the route as a string and is passed with the header
        /// organization id to the service.
        /// </summary>
        [HttpGet("callercustomer/findbyphone/{phoneNumber}")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> FindCallerCustomerByPhoneNumber(string phoneNumber, [FromHeader] int organizationId)
        {
            var users = await _userService.FindCallerCustomerByPhoneNumber(phoneNumber, organizationId);
            return Ok(_res.Success(users));
        }

        /// <summary>
        /// This action carries no ManageOrganizationFilter, unlike AddCallerCustomer, yet it still
        /// forwards the header organization id to the service along with the route id.
        /// </summary>
        [HttpPut("callercustomer/{id}")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateCallerCustomer(int id, CallerCustomerUpdateDto user, [FromHeader] int organizationId)
        {
            var result = await _userService.UpdateCallerCustomer(id, user, organizationId);
            return Ok(_res.Success(result));
        }

        [HttpPost("callercustomer")]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Addition)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddCallerCustomer(CallerCustomerCreateDto user, [FromHeader] int organizationId)
        {
            var result = await _userService.AddCallerCustomer(user, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }


        /// <summary>
        /// Register carries no PolicyAuthorize attribute, only ManageOrganizationFilter, so it runs
        /// no role or claim policy before handing the DTO and header organization id to
        /// UserService.Register.
        /// </summary>
        [HttpPost("register")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Register(CustomerRegisterDto user, [FromHeader] int organizationId)
        {
            var result = await _userService.Register(user,organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }


        /// <summary>
        /// The query flags pick one of three projections, checked in order, so Detail wins over
        /// KeyValue: ?Detail=true&amp;KeyValue=true returns GetAllDetail, ?KeyValue=true alone
        /// returns GetAllKeyValue, and with neither flag set the result is GetAllSummary.
        /// </summary>
        [HttpGet]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> GetAll([FromQuery] UserParams prm)
        {

            if (prm.Detail)
                return Ok(_res.Success(await _userService.GetAllDetail(prm)));
            if (prm.KeyValue)
                return Ok(_res.Success(await _userService.GetAllKeyValue(prm)));

            return Ok(_res.Success(await _userService.GetAllSummary(prm)));
        }

        /// <summary>
        /// This listing carries SkipLicenceCheck and no PolicyAuthorize attribute, and its filter
        /// comes from PublicUserParams rather than the UserParams used by GetAll.
        /// </summary>
        [HttpGet("public")]
        [SkipLicenceCheck]
        public async Task<IActionResult> PublicGetAll([FromQuery] PublicUserParams prm)
        {
            var users = await _userService.PublicGetAll(prm);
            return Ok(_res.Success(users));
        }

        /// <summary>
        /// This combines SkipLicenceCheck with the AdminAndCashier read policy, so the licence
        /// check is skipped while the role policy still applies; only the route id is passed to
        /// UserService.Get.
        /// </summary>
        [HttpGet("{id}")]
        [SkipLicenceCheck]
        [PolicyAuthorize(PolicyEnum.AdminAndCashier, AuthorityClaimEnum.Read)]
        public async Task<IActionResult> Get(int id, [FromQuery] UserGetParams prm)
        {
            var result = await _userService.Get(id);

            return Ok(_res.Success(result));
        }


        /// <summary>
        /// This follows the same AdminAddRuleSet gate as AddEmployee, but takes a UserCreateDto and
        /// creates the user through AddAsync.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Addition)]
        [HttpPost]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Add(UserCreateDto user, [FromHeader] int organizationId)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var isValidate = _processValidation.AdminAddRuleSet(roleName, user.RoleId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.AddAsync(user, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        /// <summary>
        /// StatusCode with Status200OK gives the same status as Ok, so the reply matches the other
        /// update actions.
        /// </summary>
        [HttpPut("{id}")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> Update(int id, UserUpdateDto user)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.Update(id, user);
            return StatusCode(StatusCodes.Status200OK, _res.Success(result));
        }

        /// <summary>
        /// Any role may call this; UserEditRuleSet decides whether the caller may change the
        /// target's password, and the reply is an empty success body rather than the service
        /// result.
        /// </summary>
        [HttpPatch("{id}/password")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PatchPassword(int id, PasswordChangeDto password)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.PatchPassword(id, password);
            return Ok(_res.Success());
        }
        [HttpPatch("{id}/pin")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PinPassword(int id, UserPinUpdateDto pin)
        {
            // Role and id are read through ICurrentUserAccessor here instead of HttpContext.Items,
            // then feed the same UserEditRuleSet check as the other edit actions.
            var roleName = _currentUserAccessor.GetValueOrDefault<string>("Role");
            var userId = _currentUserAccessor.GetValueOrDefault<int>("Id");
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            await _userService.PatchPin(id, pin);
            return Ok(_res.Success());
        }
        /// <summary>
        /// This is limited to the Admin policy and takes a PasswordDto, while PatchPassword is open
        /// to any role and takes a PasswordChangeDto; both pass the same UserEditRuleSet check.
        /// </summary>
        [HttpPatch("{id}/change-password")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PatchUserPassword(int id, PasswordDto data)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.PatchUserPassword(id, data);
            return Ok(_res.Success());
        }
        /// <summary>
        /// UserPatchParams has no source attribute, so under ApiController it is read from the
        /// request body and handed whole to UserService.Patch.
        /// </summary>
        [HttpPatch("{id}")]
        [PolicyAuthorize(PolicyEnum.All, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> Patch(int id, UserPatchParams prm)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.Patch(id, prm);
            return Ok(_res.Success());
        }
        /// <summary>
        /// Only admins reach this, and UserEditRuleSet must still accept the target before
        /// PatchActiveUser applies the UserActiveDto.
        /// </summary>
        [HttpPatch("{id}/active")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PatchActive(int id, UserActiveDto prm)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.PatchActiveUser(id, prm);
            return Ok(_res.Success());
        }
        /// <summary>
        /// Both checks must pass: the caller must be allowed to edit the target and to assign
        /// data.RoleId. Because &amp;&amp; short-circuits, AdminAddRuleSet is evaluated only when
        /// the edit check has already succeeded.
        /// </summary>
        [HttpPatch("{id}/role")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> PatchRole(int id, UserRoleDto data)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId) && _processValidation.AdminAddRuleSet(roleName, data.RoleId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.PatchUserRole(id, data);
            return Ok(_res.Success());
        }
        /// <summary>
        /// Though it only reads data, this is guarded by the Admin policy with the Update claim
        /// plus UserEditRuleSet; languageId comes from the query and goes to the service with the
        /// user id.
        /// </summary>
        [HttpGet("{id}/authority")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> GetAllUserClaim(int id, [FromQuery]int languageId)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            var isValidate = _processValidation.UserEditRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.GetAllUserClaims(id, languageId);
            return Ok(_res.Success(result));
        }
        [HttpPut("{id}/authority")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Update)]
        public async Task<IActionResult> UpdateUserClaim(int id, List<AuthorityClaimUpdateDto> authorityClaims)
        {
            var roleName = HttpContext.Items["Role"].ToString();
            var userId = (int)HttpContext.Items["Id"];
            // UserEditAuthorityRuleSet, not UserEditRuleSet, decides whether the caller may change
            // this user's authority claims, and the whole list is sent to the service in one call.
            var isValidate = _processValidation.UserEditAuthorityRuleSet(id, roleName, userId);
            if (!isValidate) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());

            var result = await _userService.UpdateUserClaims(id,authorityClaims);
            return Ok(_res.Success());
        }
  
        /// <summary>
        /// No rule-set check runs before the call; the service result is checked afterwards, and
        /// any non-null ErrorCode is reported as 403 Forbidden without passing the code to the
        /// client, while a null ErrorCode gives 200 with an empty body.
        /// </summary>
        [HttpDelete("{id}")]
        [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Delete)]
        public async Task<IActionResult> Delete(int id)
        {
            var result = await _userService.Delete(id);
            if (result.ErrorCode!=null) return StatusCode(StatusCodes.Status403Forbidden, _res.Forbidden());
            return StatusCode(StatusCodes.Status200OK, _res.Success());
        }
    }
}
