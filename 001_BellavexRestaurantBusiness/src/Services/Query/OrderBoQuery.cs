using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    /// <summary>
    /// Loads an order with what the print objects (Entity.Bo OrderBo, OrderProductBo, PaymentBo)
    /// are mapped from: type, source, status and business day of the order, and its lines with
    /// their features. The order is read untracked, so a later update on the same context saves
    /// only the order row and not the whole loaded graph.
    /// </summary>
    public class OrderBoQuery
    {
        /// <summary>
        /// Kitchen slip: every line of the order is loaded, cancelled ones included, because the
        /// cancel slip prints cancelled lines; the caller picks the lines it prints.
        /// </summary>
        public IQueryable<Order> SelectOrderBo(IQueryable<Order> query)
        {
            return query
                .Include(x => x.OrderType)
                .Include(x => x.OrderSource)
                .Include(x => x.OrderStatus)
                .Include(x => x.EndOfDay)
                .Include(x => x.Products)
                .ThenInclude(y => y.Features)
                .AsSplitQuery()
                .AsNoTracking();
        }

        /// <summary>
        /// Bill: the kitchen slip's data plus the order's payments; the caller leaves out
        /// cancelled lines and the payment types that are not printed.
        /// </summary>
        public IQueryable<Order> SelectBillBo(IQueryable<Order> query)
        {
            return SelectOrderBo(query)
                .Include(x => x.Payments);
        }
    }
}
