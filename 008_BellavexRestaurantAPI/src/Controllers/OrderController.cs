/*
 * Exposes the order HTTP API under api/v1/Order, with reads, creation per order type, item cancel,
 * free and move actions, status changes and courier repayment. Each action hands its bound input
 * straight to the injected OrderService and wraps the outcome, either through the shared
 * ResponseBuilder or through the Success extension on the service's own result types. The
 * controller holds no state besides these two injected dependencies, so calls need no set order.
 * Every action carries PolicyAuthorize, and the create actions also read organizationId from a
 * request header and run ManageOrganizationFilter first.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    /// <summary>
    /// The [controller] token resolves to "Order", which gives the route prefix api/v1/Order.
    /// ApiController returns 400 on its own when model validation fails, and it binds complex
    /// parameters without an attribute from the body.
    /// </summary>
    [ApiController]
    [Route("api/v1/[controller]")]
    public class OrderController : ControllerBase
    {
        /// <summary>
        /// Business layer that does all the work. Every action awaits exactly one of its methods.
        /// </summary>
        private readonly OrderService _orderService;
        /// <summary>
        /// Builds the success envelope that most actions return inside Ok or StatusCode.
        /// </summary>
        private readonly ResponseBuilder _res;


        /// <summary>
        /// Both dependencies come from dependency injection and are only read after this point.
        /// </summary>
        public OrderController(OrderService orderService,
            ResponseBuilder res
        )
        {
            _orderService = orderService;
            _res = res;
        }

        /// <summary>
        /// The flags are checked in a fixed order, and the first true one decides the query. With
        /// Packet=true and Serve=true, only the packet list is returned. The three product-bearing
        /// types share GetOrderWithProductsAsync, which is told apart only by the OrderTypeEnums
        /// value.
        /// </summary>
        [PolicyAuthorize]
        [HttpGet]
        public async Task<IActionResult> GetAllOrder([FromQuery] OrderGetAllParams prm)
        {
            if (prm.Packet)
            {
                return Ok(_res.Success(
                    await _orderService.GetAllPacketAsync(prm)
                ));
            }
            else if (prm.Serve)
            {
                return Ok(_res.Success(
                    await _orderService.GetAllServeAsync(prm)
                ));
            }
            else if (prm.ComeGetIt)
            {
                return Ok(_res.Success(
                    await _orderService.GetOrderWithProductsAsync(prm,
                        OrderTypeEnums.ComeGetIt)
                ));
            }
            else if (prm.SelfService)
            {
                return Ok(_res.Success(
                    await _orderService.GetOrderWithProductsAsync(prm,
                        OrderTypeEnums.SelfService)
                ));
            }
            else if (prm.NamedService)
            {
                return Ok(_res.Success(
                    await _orderService.GetOrderWithProductsAsync(prm,
                        OrderTypeEnums.NamedService)
                ));
            }

            // When no type flag is set, the summary listing is returned instead.
            return Ok(_res.Success(
                await _orderService.GetAllSummaryAsync(prm)
            ));
        }
        
        
        
        /// <summary>
        /// The id has no route constraint. ASP.NET Core routing ranks literal segments such as
        /// "orderstatus" above this parameter, so those lookup routes do not land here.
        /// </summary>
        [PolicyAuthorize]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetOrder(int id, [FromQuery] OrderGetParams prm)
        {
            var result = await _orderService.GetAsync(id, prm);
            return Ok(_res.Success(result));
        }

        /// <summary>
        /// Lists the items of one order. The id is the order id and prm narrows the listing.
        /// </summary>
        [PolicyAuthorize]
        [HttpGet("{id}/product")]
        public async Task<IActionResult> GetAllProductToOrder(int id, [FromQuery] OrderGetAllProductParams prm)
        {
            var result = await _orderService.GetAllOrderProductAsync(id, prm);
            return Ok(_res.Success(result));
        }

        /// <summary>
        /// This and the next three actions serve the status, item status, type and source lists
        /// through matching GetAll methods on the service.
        /// </summary>
        [PolicyAuthorize]
        [HttpGet("orderstatus")]
        public async Task<IActionResult> GetAllOrderStatus([FromQuery] OrderStatusGetAllParams prm)
        {
            var result = await _orderService.GetAllOrderStatusAsync(prm);
            return Ok(_res.Success(result));
        }

        [PolicyAuthorize]
        [HttpGet("orderitemstatus")]
        public async Task<IActionResult> GetAllOrderItemStatus([FromQuery] OrderItemStatusGetAllParams prm)
        {
            var result = await _orderService.GetAllOrderItemStatusAsync(prm);
            return Ok(_res.Success(result));
        }

        [PolicyAuthorize]
        [HttpGet("ordertype")]
        public async Task<IActionResult> GetAllOrderTypeStatus([FromQuery] OrderTypeGetAllParams prm)
        {
            var result = await _orderService.GetAllOrderTypeAsync(prm);
            return Ok(_res.Success(result));
        }

        [PolicyAuthorize]
        [HttpGet("ordersource")]
        public async Task<IActionResult> GetAllOrderSourceStatus([FromQuery] OrderSourceGetAllParams prm)
        {
            var result = await _orderService.GetAllOrderSourceAsync(prm);
            return Ok(_res.Success(result));
        }


        /// <summary>
        /// Runs the recalculation for the given order and answers with an empty success envelope,
        /// even though it is bound to GET.
        /// </summary>
        [PolicyAuthorize]
        [HttpGet("{id}/recalculate")]
        public async Task<IActionResult> RecalculateOrderPrices(int id)
        {
            await _orderService.RecalculateOrderPricesAsync(id);
            return Ok(_res.Success());
        }




        #region Order

        /// <summary>
        /// Each create action answers 201 with the service's result in the envelope. organizationId
        /// binds from a header of that exact name and is passed on as is.
        /// </summary>
        [PolicyAuthorize]
        [HttpPost("packet")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddPacketOrder([FromBody] OrderPacketCreateDto data,
            [FromHeader] int organizationId)
        {
            var result = await _orderService.AddPacketOrderAsync(data, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        [PolicyAuthorize]
        [HttpPost("serve")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddServeOrder([FromBody] OrderServeCreateDto data,
            [FromHeader] int organizationId)
        {
            var result = await _orderService.AddServeOrderAsync(data, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        [PolicyAuthorize]
        [HttpPost("comeget")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddComeGetOrder([FromBody] OrderComeGetCreateDto data,
            [FromHeader] int organizationId)
        {
            var result = await _orderService.AddComeGetItOrderAsync(data, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        [PolicyAuthorize]
        [HttpPost("selfservice")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddSelfServiceOrder([FromBody] OrderSelfServiceCreateDto data,
            [FromHeader] int organizationId)
        {
            var result = await _orderService.AddSelfServiceOrderAsync(data, organizationId);

            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        [PolicyAuthorize]
        [HttpPost("namedservice")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> AddNamedServiceOrder([FromBody] OrderNamedServiceCreateDto data,
            [FromHeader] int organizationId)
        {
            var result = await _orderService.AddNamedServiceOrderAsync(data, organizationId);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }


        /// <summary>
        /// Unlike the order create actions, this one takes no organization header and has no
        /// ManageOrganizationFilter.
        /// </summary>
        [PolicyAuthorize]
        [HttpPost("product")]
        public async Task<IActionResult> AddProductToOrder([FromBody] AddProductToOrderDto data)
        {
            var result = await _orderService.AddProductToOrderAsync(data);
            return StatusCode(StatusCodes.Status201Created, _res.Success(result));
        }

        /// <summary>
        /// The service result is not put into the response, so the client only gets an empty
        /// success envelope.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("packet/delivery")]
        public async Task<IActionResult> PatchPacketOrderDelivery([FromBody] PacketOrderPachDeliveryDto data)
        {
            var result = await _orderService.PatchPacketOrderDeliveryAsync(data);
            return Ok(_res.Success());
        }

        /// <summary>
        /// The route is named detail, but the service call made is PatchOrderNoteAsync.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("detail/{id}")]
        public async Task<IActionResult> PatchOrderDetail(int id, [FromBody] OrderDetailPatchDto data)
        {
            await _orderService.PatchOrderNoteAsync(id, data);
            return Ok(_res.Success());
        }
        
        
        
        [PolicyAuthorize]
        [HttpPatch("packet/delivered")]
        public async Task<IActionResult> PatchPacketOrderDelivered([FromBody] ListPacketOrderPachDeliveredDto data)
        {
            var result = await _orderService.PatchPacketOrderDeliveredAsync(data);
            return Ok(_res.Success());
        }
        
        #endregion
        
        #region Product
        
        /// <summary>
        /// Returns through _res.OkSuccess(), which already yields an IActionResult, so no Ok
        /// wrapper is needed.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("product/{id}/cancel")]
        public async Task<IActionResult> CancelOrderProduct(int id, [FromBody] OrderProductCancelPatchDto data)
        {
            await _orderService.CancelOrderProductAsync(id, data);
            return _res.OkSuccess();
        }

        /// <summary>
        /// Bulk cancel and bulk free share FreeOrCancelMultipleOrderProductAsync, and the
        /// OrderItemStatusEnum argument picks the action. The returned ItemProcessResult collection
        /// is wrapped in ServiceListResult, whose Success() builds the response.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("product/cancel")]
        public async Task<IActionResult> CancelMultipleOrderProduct([FromBody] OrderProductFreeOrCancelMultipleDto data)
        {
            var result = await _orderService.FreeOrCancelMultipleOrderProductAsync(data, OrderItemStatusEnum.Canceled);

            return new ServiceListResult<ItemProcessResult>(result).Success();
        }

        /// <summary>
        /// Frees a single order item by id. As with patch delivery, the service result is dropped
        /// from the response.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("product/{id}/free")]
        public async Task<IActionResult> FreeOrderProduct(int id, [FromBody] OrderProductFreePatchDto data)
        {
            var result = await _orderService.FreeOrderProductAsync(id, data);
            return Ok(_res.Success());
        }
        
        [PolicyAuthorize]
        [HttpPatch("product/free")]
        public async Task<IActionResult> FreeMultipleOrderProduct([FromBody] OrderProductFreeOrCancelMultipleDto data)
        {
            var result = await _orderService.FreeOrCancelMultipleOrderProductAsync(data, OrderItemStatusEnum.Free);

            return new ServiceListResult<ItemProcessResult>(result).Success();
        }
        
        #endregion
        
        #region Move
        

        /// <summary>
        /// Moves a whole order. The result of MoveOrderAsync is returned to the client.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("{id}/move")]
        public async Task<IActionResult> MoveOrder(int id, [FromBody] MoveOrderDto data)
        {
            var result = await _orderService.MoveOrderAsync(id, data);
            return Ok(_res.Success(result));
        }


        /// <summary>
        /// This overload of MoveOrder differs by parameter list and route (product/move), so the
        /// two do not clash. Here organizationId comes from the header without
        /// ManageOrganizationFilter.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("product/move")]
        public async Task<IActionResult> MoveOrder([FromBody] MoveOrderProductDto data, [FromHeader] int organizationId)
        {
            var result = await _orderService.MoveOrderProductAsync(data, organizationId);
            return Ok(_res.Success(result));
        }
        

        #endregion

        #region Status

        /// <summary>
        /// The order id and note come from the body as an IdNoteDto, which is bound because of
        /// ApiController inference. The literal "cancel" segment outranks the "{id}" PATCH route
        /// below.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("cancel")]
        public async Task<IActionResult> CancelOrder(IdNoteDto<int> payload)
        {
            // The service result supplies its own Success(), so ResponseBuilder is bypassed here.
            var result = await _orderService.CancelOrderAsync(payload.Id, payload.Note);

            return result.Success();
        }

        [PolicyAuthorize]
        [HttpPatch("{id}/close")]
        public async Task<IActionResult> CloseOrder(int id)
        {
            // Closing follows the same pattern as cancel and returns the service result through
            // its Success().
            var result = await _orderService.CloseOrderAsync(id);

            return result.Success();
        }

        /// <summary>
        /// A generic PATCH on the order id. OrderPatchDto is bound from the body by inference, and
        /// the service result is not returned.
        /// </summary>
        [PolicyAuthorize]
        [HttpPatch("{id}")]
        public async Task<IActionResult> PatchOrder(int id, OrderPatchDto prm)
        {
            var result = await _orderService.PatchOrderAsync(id, prm);
            return Ok(_res.Success());
        }

        #endregion


        #region Courier
        

        /// <summary>
        /// This is the only action that names a policy, PolicyEnum.Cashier, rather than using the
        /// default PolicyAuthorize.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.Cashier)]
        [HttpPatch("courier/repayment")]
        public async Task<IActionResult> RepaymentCourier(CourierRepaymentDto prm)
        {
            // The CourierRepaymentDto is passed through unchanged and the response carries no
            // data.
            var result = await _orderService.CourierRepaymentAsync(prm);

            return Ok(_res.Success());
        }

        #endregion
    }
}
