using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public partial class ReportService
{
	/// <summary>
	/// Totals one end-of-day for one organisation, giving one row per order status with count and
	/// price columns for each order type. A null orderStatusId means all statuses are included.
	/// </summary>
	public async Task<ServiceListResult<SumOrderTypePaymentDto>> GetSumOrderPaymentStatusByOrderTypeAsync(int organizationId, int endOfDayId, int? orderStatusId)
	{
		// A new context is created for each call and disposed asynchronously when the method
		// exits.
		await using var _db = _factory.CreateDbContext();
		// The database does the grouping, so only one row per status and order type pair comes
		// back, not the individual orders.
		var list = await _db.Orders
			.Where(x => !x.Deleted)
			.Where(x => x.OrganizationId == organizationId)
			.Where(x => x.EndOfDayId == endOfDayId)
			.WhereIf(orderStatusId != null, x => x.OrderStatusId == orderStatusId)
			.Include(x => x.OrderType)
			.GroupBy(a => new
			{
				OrderStatusId = a.OrderStatus.Id,
				OrderStatusName = a.OrderStatus.Status,
				OrderTypeId = a.OrderType.Id,
				OrderType = a.OrderType.Type
			}
			).Select(x => new
			{
				x.Key.OrderStatusId,
				x.Key.OrderStatusName,
				x.Key.OrderType,
				x.Key.OrderTypeId,
				sumOrder = x.Sum(y => y.TotalPrice),
				countOrder = x.Count()

			}).ToListAsync();
		// This pivots the pairs into one DTO per status, keyed by OrderTypeId: 1 serve, 2 packet,
		// 3 ComeGetIt, 4 self-service and 5 named service. A type with no rows sums to 0. For
		// example, a status with (1, 3 orders, 30) and (2, 1 order, 5) yields Serve 3/30, Packet
		// 1/5 and zeros for the others. Rows with any other type id are dropped.
		var data = list.GroupBy(x => new
		{
			x.OrderStatusId,
			x.OrderStatusName,
		}
		  ).Select(g => new SumOrderTypePaymentDto
		  {
			  OrderStatusId = g.Key.OrderStatusId,
			  OrderStatusName = g.Key.OrderStatusName,
			  ComeGetItOrderCount = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.ComeGetIt).Sum(x => x.countOrder),
			  ComeGetItTotalPrice = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.ComeGetIt).Sum(x => x.sumOrder),

			  SelfServiceOrderCount = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.SelfService).Sum(x => x.countOrder),
			  SelfServiceTotalPrice = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.SelfService).Sum(x => x.sumOrder),

			  NamedServiceOrderCount = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.NamedService).Sum(x => x.countOrder),
			  NamedServiceTotalPrice = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.NamedService).Sum(x => x.sumOrder),

			  PacketOrderCount = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.Packet).Sum(x => x.countOrder),
			  PacketTotalPrice = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.Packet).Sum(x => x.sumOrder),

			  ServeOrderCount = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.Serve).Sum(x => x.countOrder),
			  ServeTotalPrice = g.Where(x => x.OrderTypeId == (int)OrderTypeEnums.Serve).Sum(x => x.sumOrder),

		  }).ToList();


		return new ServiceListResult<SumOrderTypePaymentDto>(data);
	}

#if FOREIGN_CODE
	// Another code base's model (Order.CurCloseTypeId/Period, SumReportParams.PeriodId/PaymentMethodId, a per-status SumPaymentMethodSummaryDto, _logger); nothing calls it.
	/// <summary>
	/// Summarises orders per status and payment method. The end-of-day, period, status and
	/// payment-method filters each apply only when they are set.
	/// </summary>
	public async Task<ServiceResult<SumPaymentMethodSummaryDto>> GetSumPaymentMethodSummaryAsync(int organizationId, Params.SumReportParams prm)
	{
		await using var _db = _factory.CreateDbContext();
		try
		{
			var orders = await _db.Orders
			.Where(x => !x.Deleted)
			.Where(x => x.OrganizationId == organizationId)
			.WhereIf(prm.EndOfDayId != null, x => x.EndOfDayId == prm.EndOfDayId)
			.WhereIf(prm.PeriodId != null, x => x.CurCloseTypeId == 1 && x.Period.Id == prm.PeriodId)
			.WhereIf(prm.PeriodId != null, x => x.CurCloseTypeId == 2 && x.Period.Id == prm.PeriodId || (x.CurCloseTypeId == 1 && x.Period.Id == prm.PeriodId - 1))
			.WhereIf(prm.PeriodId != null, x => x.CurCloseTypeId == 3 && x.Period.Id == prm.PeriodId)
			.WhereIf(prm.PeriodId != null, x => x.CurCloseTypeId == 4 && x.Period.Id == prm.PeriodId)
			.WhereIf(prm.OrderStatusId != null, x => x.OrderStatusId == prm.OrderStatusId)
			.Include(x => x.OrderStatus)
			.Include(x => x.Payments)
			 .ThenInclude(p => p.PaymentMethod)
			   .ToListAsync();


			if (prm.PaymentMethodId != null)
			{
				orders = orders.Where(x => x.Payments.Any(p => p.PaymentMethodId == prm.PaymentMethodId)).ToList();
			}


			// Each order is keyed by its first payment only, so an order with several payments
			// counts once, under that first payment's method.
			var list = await _db.Orders
				.Where(x => !x.Deleted)
				.Where(x => x.OrganizationId == organizationId)
				.WhereIf(prm.EndOfDayId != null, x => x.EndOfDayId == prm.EndOfDayId)
				.WhereIf(prm.PeriodId != null, x => (x.CurCloseTypeId == 1 && x.Period.Id == prm.PeriodId)
					|| (x.CurCloseTypeId == 2 && x.Period.Id == prm.PeriodId || (x.CurCloseTypeId == 1 && x.Period.Id == prm.PeriodId - 1))
					|| (x.CurCloseTypeId == 3 && x.Period.Id == prm.PeriodId)
					|| (x.CurCloseTypeId == 4 && x.Period.Id == prm.PeriodId))
				.WhereIf(prm.OrderStatusId != null, x => x.OrderStatusId == prm.OrderStatusId)
				.Include(x => x.OrderStatus)
				.Include(x => x.Payments)
				.ThenInclude(p => p.PaymentMethod)
				.GroupBy(x => new
				{
					x.OrderStatusId,
					x.OrderStatus.Status,
					x.Payments.FirstOrDefault()!.PaymentMethodId,
					x.Payments.FirstOrDefault()!.PaymentMethod.Description
				}).Select(g => new
				{
					OrderStatusId = g.Key.OrderStatusId,
					OrderStatusName = g.Key.Status,
					PaymentMethodId = g.Key.PaymentMethodId,
					PaymentMethodDescription = g.Key.Description,
					OrderCount = g.Count(),
					OrderTotalPrice = g.Sum(x => x.TotalPrice)
				}
				).ToListAsync();

			// The payment-method filter runs on the grouped rows. An order is kept only when its
			// first payment uses that method.
			if (prm.PaymentMethodId != null)
			{
				list = list.Where(x => x.PaymentMethodId == prm.PaymentMethodId).ToList();
			}


			// This nests the flat rows into one DTO per status, each holding its payment-method
			// rows.
			var data = list.GroupBy(
				x => new
				{
					x.OrderStatusName,
					x.OrderStatusId
				}
				).Select(g => new SumPaymentMethodSummaryDto
				{
					OrderStatusName = g.Key.OrderStatusName,
					OrderStatusId = g.Key.OrderStatusId,
					PaymentMethods = g.Select(pm => new SumPaymentMethodSummaryDto.PaymentMethod
					{
						PaymentMethodId = pm.PaymentMethodId,
						PaymentMethodName = pm.PaymentMethodDescription,
						OrderCount = pm.OrderCount,
						OrderTotalPrice = pm.OrderTotalPrice
					}).ToList()
				}).ToList();
			return new ServiceResult<SumPaymentMethodSummaryDto>(data);
		}
		catch (Exception exp)
		{
			_logger.LogError(exp, "");
			// The bare throw rethrows the exception with its original stack trace after it is
			// logged.
			throw;
		}
	}
#endif
}
