/*
 * Creates and relocates restaurant orders for the order service. `_AddAsync` builds a new order
 * from a create DTO inside a context the caller supplies. It refuses the request unless the
 * referenced end-of-day is open, copies display names from the related records onto the order,
 * marks a served table full, saves the order and then records its history. `MoveOrderAsync` opens
 * its own context and transaction and moves an order to another table or table group, optionally
 * changing its type. It refreshes both tables' status and commits, then sends a webhook and a
 * reprint request before returning the reloaded order detail.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Bellavex.Restoran.Contracts;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;
using System.Linq.Expressions;
using static Bellavex.Restaurant.Entity.Core.ExceptionHandler.ProcessCheckManager;

namespace Bellavex.Restaurant.Business.Services
{
	public partial class OrderService
	{
		/// <summary>
		/// Works in the caller's context and never commits, so any transaction belongs to the
		/// caller. The new order and a changed table are written through the context's extension
		/// methods.
		/// </summary>
		private async Task<ServiceResult<Order>> _AddAsync(OrderCreateDto data, int organizationId, PrisarelContext context)
		{
			context.CheckContextError();
			var result = new ServiceResult<Order>();
			var order = new Order();

			// Validation runs before any database read, and a failure throws through
			// `CheckValidation`.
			_validator.Validate<OrderCreateValidator>(data).CheckValidation();

			var endOfDay = await context.EndOfDays.Where(x => x.Id == data.EndOfDayId).AsNoTracking().FirstOrDefaultAsync();

			// A missing end-of-day record and a closed one both raise `NotStartDay`, so orders are
			// only created against an open day.
			if (endOfDay == null || endOfDay.Open == false)
			{
				ThrowCustomException(ErrorTypeEnum.NotStartDay);
			}

			order.EndOfDayId = data.EndOfDayId;
			order.DoEndOfDay = false;
			order.DeliveryDate = data.DeliveryDate;
			order.Note = data.Note;
			order.OrderSourceId = data.OrderSourceId;
			order.OrderTypeEnum = data.OrderTypeEnum;
			order.PaymentProcessStarted = false;
			order.OrderReceived = false;
			// `new DateTime()` is `DateTime.MinValue`, the default rather than the current time.
			order.LastPrintedDate = new DateTime();
			order.LastEditedByClientName = _currentUser.AppClientName;
			order.LastEditedByClientId = _currentUser.AppClientId;
			order.LastEditedByClientUuid = _currentUser.AppClientUuid;
			order.EditDate = DateTime.Now;

			if (data.OrderTypeEnum == OrderTypeEnums.Serve)
			{
				if (data.TableId != null && data.TableId > 0)
				{
					// The table is read untracked, and its name and group name are copied onto the
					// order. Its status change is then saved explicitly through `UpdateAsyncExt`.
					var table = await context.Tables.Where(x => x.Id == data.TableId).Include(x => x.TableGroup).AsNoTracking().FirstOrDefaultAsync();

					order.TableId = data.TableId;
					order.TableName = table.Name;
					order.TableGroupId = table.TableGroupId;
					order.TableGroupName = table.TableGroup.Name;
					order.ChairCount = data.ChairCount;

					table.StatusEnum = TableStatusEnums.Full;
					// The table's last edit time is set to the order's `EditDate`, so both carry
					// the same timestamp.
					table.LastOrderEditDate = order.EditDate;

					(await context.UpdateAsyncExt(table)).CheckUpdateError();
				}
			}

			// This applies to every order type. When both a table and a group are given, this
			// group replaces the one taken from the table.
			if (data.TableGroupId != null && data.TableGroupId > 0)
			{
				var tableGroup = await context.TableGroups.Where(x => x.Id == data.TableGroupId).AsNoTracking().FirstOrDefaultAsync();

				order.TableGroupId = data.TableGroupId;
				order.TableGroupName = tableGroup.Name;
			}

			if (data.EmployeeId > 0)
			{
				var employee = await context.Users.Where(x => x.Id == data.EmployeeId).AsNoTracking().FirstOrDefaultAsync();

				order.EmployeeId = data.EmployeeId;
				order.EmployeeName = employee.Name;
				order.EmployeeLastName = employee.LastName;
			}

			// Without a positive customer id, the free-text customer fields from the DTO are
			// stored instead.
			if (data.CustomerId != null && data.CustomerId > 0)
			{
				var user = await context.Users.Where(x => x.Id == data.CustomerId).AsNoTracking().FirstOrDefaultAsync();

				order.CustomerId = data.CustomerId;
				order.CustomerName = user.Name;
				order.CustomerLastName = user.LastName;
				order.CustomerPhoneNumber = user.PhoneNumber;
			}
			else
			{
				order.CustomerName = data.CustomerName;
				order.CustomerLastName = data.CustomerLastName;
				order.CustomerPhoneNumber = data.CustomerPhoneNumber;
			}


			if (data.CourierId > 0)
			{
				var courier = await context.Users.Where(x => x.Id == data.CourierId).AsNoTracking().FirstOrDefaultAsync();

				order.CourierId = data.CourierId;
				order.CourierName = courier.Name;
				order.CourierLastName = courier.LastName;
			}

			// Address data is filled only for packet orders. A saved address supplies its
			// coordinates and the takeaway area's minimum price, while a manual address leaves
			// `TakeAwayAreaAmount` null.
			if (data.OrderTypeEnum == OrderTypeEnums.Packet)
			{
				if (data.AddressId != null && data.AddressId > 0)
				{
					var address = await _addressService.GetAsync((int)data.AddressId);

					order.AddressId = data.AddressId;
					order.Country = address.Data.Country;
					order.Province = address.Data.Province;
					order.District = address.Data.District;
					order.GeneralAddress = address.Data.GeneralAddress;
					order.Latitude = address.Data.Latitude;
					order.Longitude = address.Data.Longitude;
					order.TakeAwayAreaAmount = address.Data.TakeawayArea?.MinimumPrice;
				}
				else
				{
					order.AddressId = null;
					order.Country = data.Country;
					order.Province = data.Province;
					order.District = data.District;
					order.GeneralAddress = data.GeneralAddress;
					order.Latitude = data.Latitude;
					order.Longitude = data.Longitude;
					order.TakeAwayAreaAmount = null;
				}
			}


			if (data.PaymentPreferenceId > 0)
			{
				// Only the method name is projected, and it is stored alongside the id.
				var paymentMethod = await context.PaymentMethods.Where(x => x.Id == data.PaymentPreferenceId).Select(y => y.Name)
					.FirstOrDefaultAsync();

				order.PaymentPreferenceId = data.PaymentPreferenceId;
				order.PaymentMethodPreference = paymentMethod;
			}

			// A delivery date one hour ahead yields `PreOrder`. A null or past date yields
			// `OpenOrder`.
			if (data.DeliveryDate != null && data.DeliveryDate > DateTime.Now)
			{
				order.OrderStatusEnum = OrderStatusEnums.PreOrder;
			}
			else
			{
				order.OrderStatusEnum = OrderStatusEnums.OpenOrder;
			}

			order.DoEndOfDay = false;
			order.Deleted = false;
			order.OrganizationId = organizationId;
			order.CreateDate = DateTime.Now;
			order.UpdateDate = DateTime.Now;
			// Every monetary total starts at zero.
			order.TotalTaxAmount = decimal.Zero;
			order.TotalPaidPrice = decimal.Zero;
			order.TotalPrice = decimal.Zero;
			order.ShippingPrice = decimal.Zero;
			order.SubDiscountPrice = decimal.Zero;
			order.SubTotalPrice = decimal.Zero;
			order.TotalRound = decimal.Zero;

			result.Data = await context.AddAsyncExt(order);

			// Throws if the save produced no entity, so history is written only for a saved order.
			result.Data.CheckSaveError();

			await _AddOrderHistoryAsync(context, order);

			return result;
		}


		public async Task<ServiceResult<OrderDetailDto>> MoveOrderAsync(int orderId, MoveOrderDto data)
		{
			await using var ctx = _factory.CreateDbContext();
			// The order update and both table status refreshes share this transaction.
			var tx = ctx.BeginTransactionWrapper();
			Order order;
			try
			{
				// `Table` is included so the previous table is available for the status note and
				// for refreshing its status.
				order = await ctx.Orders.Where(x => x.Id == orderId).Include(x => x.Table).FirstOrDefaultAsync();

				// Example: a `RemainingPrice` of 15 blocks the move, and only an order with
				// nothing remaining can move.
				RaiseConditionalError(order.RemainingPrice > decimal.Zero, ErrorTypeEnum.MoveOrderOnlyRemainingPriceIsZero);
				RaiseConditionalError(order.OrderStatusEnum == OrderStatusEnums.Delivery ||
					order.OrderStatusEnum == OrderStatusEnums.OrderClosed ||
					order.OrderStatusEnum == OrderStatusEnums.Canceled, ErrorTypeEnum.OrderStatusInvalid);

				var prevType = order.OrderTypeEnum;
				// True only when a target type is supplied and differs from the current type. A
				// null target keeps the type.
				var shouldChangeOrderType = data.TargetType is { } targetType && targetType != order.OrderTypeEnum;
				if (shouldChangeOrderType)
				{
					order.OrderTypeEnum = data.TargetType.Value;
				}

				var prevTable = order.Table;
				Table newTable = null;
				// The branch uses the type after any change, so switching a packet order to
				// `Serve` requires a `TableId`.
				if (order.OrderTypeEnum == OrderTypeEnums.Serve)
				{
					RaiseConditionalError(data.TableId.HasValue == false, ErrorTypeEnum.TargetTableRequired);
					newTable = await ctx.Tables.Where(x => x.Id == data.TableId).Include(x => x.TableGroup).AsNoTracking().FirstOrDefaultAsync();
					newTable.CheckGetError(ErrorTypeEnum.TableNotFound);


					// The new line is prepended, so the newest move appears first. Example: moving
					// from table A to table B adds "A -> B". A type change also records the old
					// and new type descriptions.
					order.StatusNote = !shouldChangeOrderType
						? $"{prevTable?.Name} -> {newTable.Name}\r\n{order.StatusNote}"
						: $"{prevType.GetDescription()} -> {order.OrderTypeEnum.GetDescription()} : {newTable.Name}\r\n{order.StatusNote}";
					order.TableId = data.TableId;
					order.TableName = newTable.Name;
					order.TableGroupId = newTable.TableGroupId;
					order.TableGroupName = newTable.TableGroup.Name;
				}
				else
				{
					// Non-served orders are detached from any table and must resolve a table
					// group, otherwise `TableGroupNotFound` is raised.
					var tableGroup = await ctx.TableGroups.Where(x => x.Id == data.TableGroupId).AsNoTracking().FirstOrDefaultAsync();
					RaiseConditionalError(tableGroup is null, ErrorTypeEnum.TableGroupNotFound);

					order.StatusNote = !shouldChangeOrderType
						? $"Sipariş taşındı\r\n{order.StatusNote}"
						: $"Sipariş Tipi Değiştirildi: {prevType.GetDescription()} -> {order.OrderTypeEnum.GetDescription()}\r\n{order.StatusNote}";
					order.TableId = null;
					order.TableName = null;
					order.TableGroupId = tableGroup.Id;
					order.TableGroupName = tableGroup.Name;
				}

				// When a packet order changes type while `Delivered` or `OrderClosed`, its status
				// reopens. It becomes `PreOrder` if the delivery date is still in the future,
				// otherwise `OpenOrder`.
				if (shouldChangeOrderType && prevType == OrderTypeEnums.Packet && order.OrderStatusEnum is OrderStatusEnums.Delivered or OrderStatusEnums.OrderClosed)
					order.OrderStatusEnum = order.DeliveryDate is { } deliveryDate && deliveryDate > DateTime.Now ? OrderStatusEnums.PreOrder : OrderStatusEnums.OpenOrder;

				order.LastEditedByClientName = _currentUser.AppClientName;
				// The returned entity replaces `order`, and `CheckUpdateError` then throws if the
				// update failed.
				order = await ctx.UpdateAndLogChangesAsync(order);

				order.CheckUpdateError();

				// Both tables are refreshed inside the transaction, and either id may be null when
				// there was no table. Only the new table gets a timestamp and change logging.
				await _UpdateTableStatusAsync(ctx, prevTable?.Id);
				await _UpdateTableStatusAsync(ctx, newTable?.Id, DateTime.Now, logChanges: true);

				// The webhook and reprint run only after the commit, so they see the persisted
				// move.
				await tx.CommitAsync();

				await _SendWebHookEvent(SmrEventTypes.OrderMoved, order);

				await ReprintMovedOrderAsync(order.Id, order.OrganizationId, data.ReprintMovedOrder, tableId: newTable?.Id);
			}
			catch
			{
				await tx.RollbackAsync();
				throw;
			}

			// The result is reloaded through `GetAsync` instead of mapping the tracked entity.
			return await GetAsync(order.Id);
		}
	}
}
