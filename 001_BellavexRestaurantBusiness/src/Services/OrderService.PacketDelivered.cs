/*
 * Marks a batch of packet orders as delivered for one courier inside a single database
 * transaction. Each order is checked for type, courier and current status. It then gets the
 * delivered status and date, optional GPS coordinates and one Payment row per submitted payment
 * line, and a history entry is written for it. Orders are updated and payments inserted together
 * before the commit, and saved addresses get their coordinates only afterwards. An exception is
 * logged, the transaction is rolled back and the exception is rethrown to the caller.
 */
using System.Linq.Expressions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Bellavex.Restoran.Guids;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System.Runtime.ExceptionServices;
using Bellavex.Restoran.Contracts;
using Serilog;
using Bellavex.Restaurant.Business.Config;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
// ReSharper disable UseStringInterpolation

namespace Bellavex.Restaurant.Business.Services
{
public partial class OrderService
{
#region ADD2PACK
     public async Task<ProcessResult> PatchPacketOrderDeliveredAsync(ListPacketOrderPachDeliveredDto data)
        {
            // One context per call, disposed when the method returns; every query and save below
            // goes through it and its transaction.
            await using var db = _factory.CreateDbContext();
            var result = new ProcessResult();
            var transaction = db.BeginTransactionWrapper();
            try
            {
                List<Order> orders = new List<Order>();
                List<Payment> payments = new List<Payment>();
                var gpsUpdates = new List<(int AddressId, decimal Latitude, decimal Longitude)>();

                // Matches only a user with this id who also holds the Courier role; the id and
                // name are copied onto every payment created below.
                var employee = await db.Users.Where(x =>
                            x.Id == data.CourierId &&
                            x.Roles.Any(y => y.RoleId == (int)RoleEnum.Courier))
                        .Select(x => new
                        {
                            x.Id,
                            x.Name,
                            x.LastName
                        })
                        .FirstOrDefaultAsync()
                    ;

                // Nothing is saved inside this loop, so a failing entry stops the batch before any
                // order or payment range is written.
                foreach (var packetOrderPachDeliveredDto in data.Orders)
                {
                    var id = packetOrderPachDeliveredDto.OrderId;
                    var order = await db.Orders
                        .Where(x => x.Id == id)
                        .FirstOrDefaultAsync();

                    if (order.OrderTypeEnum != OrderTypeEnums.Packet)
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NotPacketOrder);
                    }

                    // An order with no courier yet can be delivered by anyone; only a different
                    // assigned courier is refused. Example: CourierId null and data 7 passes,
                    // while 5 against 7 raises OtherCourierOrder.
                    if (order.CourierId != null && order.CourierId != data.CourierId)
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OtherCourierOrder);
                    }

                    // Called before the status changes, so it sees the order's status as loaded.
                    order.CheckStatusAndThrowIfCanNotUpdate();

                    order.OrderStatusId = (int)OrderStatusEnums.Delivered;
                    order.DeliveryDate = packetOrderPachDeliveredDto.DeliveryDate;
                    // Coordinates are taken only when the flag is set and both values are present;
                    // otherwise the order keeps its stored position.
                    if (packetOrderPachDeliveredDto.SaveGpsData && packetOrderPachDeliveredDto.Latitude != null && packetOrderPachDeliveredDto.Longitude != null)
                    {
                        order.Latitude = packetOrderPachDeliveredDto.Latitude;
                        order.Longitude = packetOrderPachDeliveredDto.Longitude;
                        // A typed-in address has no saved address to update.
                        if (order.AddressId != null)
                        {
                            gpsUpdates.Add((order.AddressId.Value, packetOrderPachDeliveredDto.Latitude.Value, packetOrderPachDeliveredDto.Longitude.Value));
                        }
                    }

                    var paymentMethods = await db.PaymentMethods.ToListAsync();

                    var paymentType = await db.PaymentTypes.Where(x => x.Id == (int)PaymentTypeEnum.Payment).FirstOrDefaultAsync();
                    // Each payment line becomes its own row and adds to the paid total. Example:
                    // lines of 30 and 20 raise TotalPaidPrice by 50.
                    for (int i = 0; i < packetOrderPachDeliveredDto.Payments.Count; i++)
                    {
                        var paymentMethodId = packetOrderPachDeliveredDto.Payments[i].PaymentMethodId;
                        var paymentMethod = paymentMethods.FirstOrDefault(x => x.Id == paymentMethodId);
                        // Method, type and employee names are stored as text next to their ids,
                        // and the row shares the order's EndOfDayId.
                        payments.Add(new Payment
                        {
                            CreateDate = DateTime.Now,
                            UpdateDate = DateTime.Now,
                            CurrencyUnit = AppConfig.CurrencyUnitCode,
                            EmployeeId = employee.Id,
                            EmployeeName = employee.Name,
                            EmployeeLastName = employee.LastName,
                            PaymentMethodId = paymentMethod.Id,
                            PaymentMethodName = paymentMethod.Name,
                            OrderId = packetOrderPachDeliveredDto.OrderId,
                            EndOfDayId = order.EndOfDayId,
                            PaymentTypeId = paymentType.Id,
                            PaymentTypeName = paymentType.Name,
                            Price = packetOrderPachDeliveredDto.Payments[i].Price,
                        });
                        order.TotalPaidPrice += packetOrderPachDeliveredDto.Payments[i].Price;
                    }

                    orders.Add(order);

                    // Runs after the order fields are set, so the entry is written from the
                    // delivered state.
                    await _AddOrderHistoryAsync(db, order);
                }

                // Orders are updated before payments are added, both through the same context and
                // transaction.
                ProcessCheckManager.CheckUpdateError(await db.UpdateRangeAsyncExt(orders));
                ProcessCheckManager.CheckRangeSaveError(await db.AddRangeAsyncExt(payments));

                await transaction.CommitAsync();

                // AddressService saves on its own connection, so the saved addresses take the position
                // after the commit rather than while this transaction holds the orders.
                foreach (var gps in gpsUpdates)
                {
                    await _addressService.UpdateGPSAsync(gps.AddressId, gps.Latitude, gps.Longitude);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error in PatchPacketOrderDeliveredAsync");
                // Rolling back before the rethrow discards the context's uncommitted writes, and
                // the caller still gets the original exception.
                await transaction.RollbackAsync();
                throw;
            }

            // Returned as constructed; no fields of the result are set here.
            return result;
        }

#endregion
}
}
