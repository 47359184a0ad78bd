/*
 * Creates restaurant orders and serves the lookup lists (statuses, item statuses, types, sources)
 * that go with them. Each typed entry point maps its DTO to an OrderCreateDto, fixes the order
 * type, and passes it to AddAsync. AddAsync opens one serializable transaction in which the order
 * is inserted and given an order number from per-day counters. It commits, then announces the
 * creation through a webhook and returns a fresh read of the order. The webhook helpers build
 * anonymous payloads that always carry the calling client's name and UUID from the current user.
 */
using System.Data;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class OrderService
	{
		private readonly ValidatorManager _validator;
		private readonly OrderPrintService _orderPrintService;

		/// <summary>
		/// Every method shown here creates its own context from this factory and disposes it on
		/// exit, so no context or change tracker is shared between calls.
		/// </summary>
		private readonly DbContextFactory _factory;
		private readonly OrderQuery _querySchema;
		private readonly IMapper _mapper;
		private readonly AddressService _addressService;
		private readonly CourierService _courierService;
		private readonly StockService _stockService;
		private readonly WebHookProducer _webHookProducer;
		private bool _checkPaymentProcess = false;
		private readonly IGuidGenerator _guidGenerator;
		private readonly ICurrentUser _currentUser;

		public OrderService(
			OrderQuery querySchema,
			AddressService addressService,
			DbContextFactory factory,
			IMapper mapper,
			ValidatorManager validator,
			OrderPrintService orderPrintService,
			CourierService courierService,
			StockService stockService,
			WebHookProducer webHookProducer,
			IGuidGenerator guidGenerator,
			ICurrentUser currentUser)
		{
			_factory = factory;
			_querySchema = querySchema;
			_validator = validator;
			_orderPrintService = orderPrintService;
			_mapper = mapper;
			_addressService = addressService;
			_courierService = courierService;
			_stockService = stockService;
			_webHookProducer = webHookProducer;
			_guidGenerator = guidGenerator;
			_currentUser = currentUser;
		}

		#region OrderStatus

		public async Task<ServiceResult<List<OrderStatusDto>>> GetAllOrderStatusAsync(OrderStatusGetAllParams prm)
		{
			await using var context = _factory.CreateDbContext();
			var result = new ServiceResult<List<OrderStatusDto>>();

			var data = await context.OrderStatuses
				.AsQueryable()
				.ToListAsync();

			// The fetched rows pass through ProcessCheckManager.CheckGetAllError before mapping,
			// so any failure it raises stops the method before a result is built.
			ProcessCheckManager.CheckGetAllError(data);

			result.Data = _mapper.Map<List<OrderStatusDto>>(data);

			return result;
		}

		#endregion OrderStatus
		
		#region Events

		/// <summary>
		/// Builds the payload for order-level webhook events: the order's id, table and type (as id
		/// and enum name), plus the calling client's identity.
		/// </summary>
		private object CreateEvent(Order order)
		{
			return new
			{
				order.Id,
				order.TableId,
				order.OrderTypeId,
				OrderType = order.OrderTypeEnum.ToString(),
				MachineName = _currentUser.AppClientName,
				MachineUuid = _currentUser.AppClientUuid
			};
		}
		
		private async Task _SendWebHookEvent(SmrEventTypes eventType, Order order)
		{
			await _webHookProducer.SendAsync(SmrEvent.Create(eventType, CreateEvent(order)));
		}
		
		private async Task _SendWebHookEvent(SmrEventTypes eventType, OrderProduct orderProduct, Order order)
		{
			await _webHookProducer.SendAsync(SmrEvent.Create(eventType, CreateEvent(orderProduct, order)));
		}
		
		/// <summary>
		/// Wraps the order payload together with the ProductId of every given order product, so
		/// receivers learn which products the event touched.
		/// </summary>
		private async Task _SendWebHookEvent(SmrEventTypes eventType, Order order, List<OrderProduct> orderProducts)
		{
			var entity = CreateEvent(order);
			var idList = orderProducts.Select(x => x.ProductId).ToList();
			await _webHookProducer.SendAsync(SmrEvent.Create(eventType, new { Entity = entity, OrderProductIds = idList, MachineName = _currentUser.AppClientName, MachineUuid = _currentUser.AppClientUuid }));
		}
		
		/// <summary>
		/// Takes an already-built details object instead of an Order and adds the product ids and
		/// client identity around it unchanged.
		/// </summary>
		private async Task _SendWebHookEvent(SmrEventTypes eventType, object orderDetails, List<OrderProduct> orderProducts)
		{
			var idList = orderProducts.Select(x => x.ProductId).ToList();
			await _webHookProducer.SendAsync(SmrEvent.Create(eventType, new { Entity = orderDetails, OrderProductIds = idList, MachineName = _currentUser.AppClientName, MachineUuid = _currentUser.AppClientUuid }));
		}
		
		private object CreateEvent(OrderProduct orderProduct, Order order)
		{
			return new
			{
				orderProduct.Id,
				OrderId = order.Id,
				order.TableId,
				MachineName = _currentUser.AppClientName,
				MachineUuid = _currentUser.AppClientUuid
			};
		}
		
		#endregion Events

		#region OrderItemStatus

		public async Task<ServiceResult<List<OrderItemStatusDto>>> GetAllOrderItemStatusAsync(OrderItemStatusGetAllParams prm)
		{
			await using var context = _factory.CreateDbContext();
			var result = new ServiceResult<List<OrderItemStatusDto>>();

			var data = await context.OrderItemStatuses
				.AsQueryable()
				.ToListAsync();

			ProcessCheckManager.CheckGetAllError(data);

			result.Data = _mapper.Map<List<OrderItemStatusDto>>(data);

			return result;
		}

		#endregion

		#region OrderType

		public async Task<ServiceResult<List<OrderTypeDto>>> GetAllOrderTypeAsync(OrderTypeGetAllParams prm)
		{
			await using var context = _factory.CreateDbContext();
			var result = new ServiceResult<List<OrderTypeDto>>();

			var data = await context.OrderTypes
				.ToListAsync();

			ProcessCheckManager.CheckGetAllError(data);

			result.Data = _mapper.Map<List<OrderTypeDto>>(data);

			return result;
		}

		#endregion OrderType

		#region OrderSource

		public async Task<ServiceResult<List<OrderSourceDto>>> GetAllOrderSourceAsync(OrderSourceGetAllParams prm)
		{
			await using var context = _factory.CreateDbContext();
			var result = new ServiceResult<List<OrderSourceDto>>();

			// Sources come back sorted by DisplayOrder, and ties are broken alphabetically by
			// Source, so the list order is stable for display.
			var data = await context.OrderSources
				.OrderBy(x => x.DisplayOrder)
				.ThenBy(x => x.Source)
				.ToListAsync();

			ProcessCheckManager.CheckGetAllError(data);

			result.Data = _mapper.Map<List<OrderSourceDto>>(data);

			return result;
		}

		#endregion OrderSource

		#region Packet

		public async Task<ServiceResult<OrderDto>> AddPacketOrderAsync(OrderPacketCreateDto data, int organizationId)
		{
			var result = new ServiceResult<OrderDto>();
			var prm = _mapper.Map<OrderCreateDto>(data);

			// The type is set after mapping, so a packet order is created whatever type value the
			// mapped DTO carried; the other Add…OrderAsync methods follow the same pattern with
			// their own type.
			prm.OrderTypeEnum = OrderTypeEnums.Packet;

			var order = await AddAsync(prm, organizationId);
			// AddAsync returns an OrderDetailDto, which is mapped again to the slimmer OrderDto
			// that callers receive.
			result.Data = _mapper.Map<OrderDto>(order.Data);

			return result;
		}

		#endregion Packet

		#region Serve

		public async Task<ServiceResult<OrderDto>> AddServeOrderAsync(OrderServeCreateDto data, int organizationId)
		{
			var result = new ServiceResult<OrderDto>();
			var prm = _mapper.Map<OrderCreateDto>(data);

			prm.OrderTypeEnum = OrderTypeEnums.Serve;

			var order = await AddAsync(prm, organizationId);
			result.Data = _mapper.Map<OrderDto>(order.Data);

			return result;
		}

		#endregion Serve

		#region ComeGet

		public async Task<ServiceResult<OrderDto>> AddComeGetItOrderAsync(OrderComeGetCreateDto data, int organizationId)
		{
			var result = new ServiceResult<OrderDto>();
			var prm = _mapper.Map<OrderCreateDto>(data);

			prm.OrderTypeEnum = OrderTypeEnums.ComeGetIt;

			var order = await AddAsync(prm, organizationId);
			result.Data = _mapper.Map<OrderDto>(order.Data);

			return result;
		}

		#endregion ComeGet
		
		#region SelfService

		public async Task<ServiceResult<OrderDto>> AddSelfServiceOrderAsync(OrderSelfServiceCreateDto data, int organizationId)
		{
			var result = new ServiceResult<OrderDto>();
			var prm = _mapper.Map<OrderCreateDto>(data);
			prm.OrderTypeEnum = OrderTypeEnums.SelfService;
			var order = await AddAsync(prm, organizationId);
			result.Data = _mapper.Map<OrderDto>(order.Data);
			return result;
		}

		#endregion SelfService
		
		#region NamedService

		public async Task<ServiceResult<OrderDto>> AddNamedServiceOrderAsync(OrderNamedServiceCreateDto data, int organizationId)
		{
			var result = new ServiceResult<OrderDto>();
			var prm = _mapper.Map<OrderCreateDto>(data);
			
			prm.OrderTypeEnum = OrderTypeEnums.NamedService;
			
			var order = await AddAsync(prm, organizationId);
			result.Data = _mapper.Map<OrderDto>(order.Data);
			return result;
		}

		#endregion NamedService

		#region Order

		/// <summary>
		/// Shared creation path for all order types. The insert and the numbering run in one
		/// transaction on one context, so an order is never committed without its number.
		/// </summary>
		private async Task<ServiceResult<OrderDetailDto>> AddAsync(OrderCreateDto data, int organizationId)
		{
			await using var ctx = _factory.CreateDbContext();
			// Serializable isolation matters because _SetOrderNo reads and increments counters on
			// the shared EndOfDay row. Two concurrent creations therefore cannot both commit the
			// same number.
			using var transactionWrapper = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);
			Order order;
			try
			{
				// _AddAsync runs on the same context and transaction. Its Data is assumed non-null
				// here because the created order is needed for numbering.
				order = (await _AddAsync(data, organizationId, ctx)).Data!;
				await _SetOrderNo(ctx, order.Id);
				await transactionWrapper.CommitAsync();
				// The event is sent only after the commit succeeds, so subscribers are told about
				// an order that is already stored.
				await _SendWebHookEvent(SmrEventTypes.OrderCreated, order);
			}
			catch
			{
				// Any failure in the steps above rolls back the transaction and rethrows the
				// original exception unchanged to the caller.
				await transactionWrapper.RollbackAsync();
				throw;
			}
			// The result is re-read through GetAsync by id after the transaction ends, rather than
			// mapped from the tracked entity.
			return await GetAsync(order.Id);
		}

		/// <summary>
		/// Standalone variant that numbers an existing order in its own context and serializable
		/// transaction. It logs the error before rolling back and rethrowing.
		/// </summary>
		private async Task _SetOrderNo(int orderId)
		{
			await using var ctx = _factory.CreateDbContext();
			using var tx = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);
			try
			{
				await _SetOrderNo(ctx, orderId);
				await tx.CommitAsync();
			}
			catch (Exception e)
			{
				Log.Error(e, "Can not set order no for Order entity");
				await tx.RollbackAsync();
				throw;
			}
		}

		/// <summary>
		/// Assigns the order its number from the EndOfDay row it belongs to. Each order type with
		/// its organization flag enabled keeps a separate counter, and every other case shares
		/// MaxOrderNo.
		/// </summary>
		private async Task _SetOrderNo(PrisarelContext ctx, int orderId)
		{
			// SingleAsync throws if the order, its organization or its end-of-day row is missing,
			// so the order must already exist with OrganizationId and EndOfDayId set.
			var order = await ctx.Orders.SingleAsync(x => x.Id == orderId);
			var org = await ctx.Organizations.SingleAsync(x => x.Id == order.OrganizationId);
			var eod = await ctx.EndOfDays.SingleAsync(x => x.Id == order.EndOfDayId);

			var orderNo = 0;
			if (order.OrderTypeEnum == OrderTypeEnums.Serve && org.GenerateServeOrderNo)
			{
				// An empty counter starts from the organization's configured start value. For
				// example, a null ServeMaxOrderNo with ServeMaxOrderNoStart 100 gives 101, and the
				// next serve order that day gets 102.
				eod.ServeMaxOrderNo = (eod.ServeMaxOrderNo ?? org.ServeMaxOrderNoStart) + 1;
				orderNo = eod.ServeMaxOrderNo.Value;
			}
			else if (order.OrderTypeEnum == OrderTypeEnums.Packet && org.GeneratePacketOrderNo)
			{
				eod.PacketMaxOrderNo = (eod.PacketMaxOrderNo ?? org.PacketMaxOrderNoStart) + 1;
				orderNo = eod.PacketMaxOrderNo.Value;
			}
			else if (order.OrderTypeEnum == OrderTypeEnums.ComeGetIt && org.GenerateComeGetOrderNo)
			{
				eod.ComeGetMaxOrderNo = (eod.ComeGetMaxOrderNo ?? org.ComeGetMaxOrderNoStart) + 1;
				orderNo = eod.ComeGetMaxOrderNo.Value;
			}
			else if (order.OrderTypeEnum == OrderTypeEnums.SelfService && org.GenerateSelfServiceOrderNo)
			{
				eod.SelfServiceMaxOrderNo = (eod.SelfServiceMaxOrderNo ?? org.SelfServiceMaxOrderNoStart) + 1;
				orderNo = eod.SelfServiceMaxOrderNo.Value;
			}
			else if (order.OrderTypeEnum == OrderTypeEnums.NamedService && org.GenerateNamedServiceOrderNo)
			{
				eod.NamedServiceMaxOrderNo = (eod.NamedServiceMaxOrderNo ?? org.NamedServiceMaxOrderNoStart) + 1;
				orderNo = eod.NamedServiceMaxOrderNo.Value;
			}
			else
			{
				// Fallback for any type whose own generate flag is off, or that has no branch
				// above. All of these draw from the common MaxOrderNo sequence.
				eod.MaxOrderNo = (eod.MaxOrderNo ?? org.MaxOrderNoStart) + 1;
				orderNo = eod.MaxOrderNo.Value;
			}
			order.OrderNo = orderNo;

			// Both the advanced counter and the numbered order go back to the caller's context.
			// They only become permanent when the surrounding transaction commits.
			await ctx.UpdateAsyncExt(eod);
			await ctx.UpdateAsyncExt(order);
		}

		#endregion Order
	}
}
