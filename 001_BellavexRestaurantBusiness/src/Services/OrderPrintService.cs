/*
 * Turns restaurant orders into rendered Stimulsoft print jobs: kitchen tickets routed line by line
 * to order printers, and bills routed per order to bill printers. The public entry points first
 * choose target printers, either one given printer or those whose table group and order-type flags
 * match the order. They then hand that list to a private renderer, which loads the order, groups
 * its lines, fetches the organization's template through _GetReport, renders it and stores each
 * result through PrinterReportLogService as a base64 packed document tagged with printer name and
 * client UUID. Every method opens and disposes its own database context from the factory, and bill
 * printing also marks the order as bill-printed. The fake generators build random orders, lines
 * and payments in the shapes the templates receive.
 */
using AutoBogus;
using AutoMapper;
using Bogus;
using Microsoft.EntityFrameworkCore;
using Stimulsoft.Report;
using Stimulsoft.Base;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Bo;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services
{
    public class OrderPrintService
    {
        /// <summary>
        /// Produces a fresh database context for each method call; every method disposes the one it
        /// opens, so no context is shared between calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly IMapper _mapper;
        /// <summary>
        /// Supplies the projections (SelectOrderBo, SelectBillBo) that shape an order query before
        /// it is mapped to business objects.
        /// </summary>
        private readonly OrderBoQuery _orderQuery;
        /// <summary>
        /// Receives the rendered documents; nothing is sent to a printer directly from this class,
        /// only log entries carrying printer name and client UUID.
        /// </summary>
        private readonly PrinterReportLogService _printerReportLogService;

        public OrderPrintService(DbContextFactory factory, IMapper mapper, OrderBoQuery orderQuery,
            PrinterReportLogService printerReportLogService)
        {
            _factory = factory;
            _mapper = mapper;
            _orderQuery = orderQuery;
            _printerReportLogService = printerReportLogService;
            // StiLicense.Key is static, so every construction of this service assigns the
            // process-wide Stimulsoft license before any StiReport is created here.
            StiLicense.Key = "<STIMULSOFT_LICENSE_KEY>";
        }

        /// <summary>
        /// Finds the organization's single non-deleted template with category id 1 for the given
        /// report type. SingleOrDefaultAsync throws when more than one row matches, and a missing
        /// row raises ReportNotFound, so a normal return always carries non-null Data.
        /// </summary>
        private async Task<ServiceResult<PelvetroReports>> _GetReport(ReportTypesEnum reportType, int organizationId)
        {
            await using var context = _factory.CreateDbContext();
            var data = await context.PelvetroReports
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => !x.Deleted)
                .Where(x => x.ReportCategoryId == 1)
                .Where(x => x.ReportTypeId == (int)reportType)
                .SingleOrDefaultAsync();
            ProcessCheckManager.RaiseConditionalError(data == null, ErrorTypeEnum.ReportNotFound);
            var result = new ServiceResult<PelvetroReports>()
            {
                Data = data
            };
            return result;
        }

        /// <summary>
        /// Kitchen-ticket entry point for an order's non-canceled lines. productIds holds
        /// order-line ids, matched against OrderProducts.Id rather than product ids; null or an
        /// empty array keeps every non-canceled line. The order is always passed on as not
        /// canceled.
        /// </summary>
        public async Task PrintOrderReportAsync(int orderId, int organizationId, int[]? productIds = null,
            int? specificPrinterId = null,
            bool? isMovedOrder = null, int? tableId = null)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            PredicateBuilder.False<ProductPrinter>();
            // GetHashCode on an int-backed enum returns its underlying value, which is how enums
            // are compared with integer id columns throughout this class.
            var orderProduct =
                context.OrderProducts.Where(x => x.OrderId == orderId && x.StatusId != OrderItemStatusEnum.Canceled
                    .GetHashCode());
            var query =
                await orderProduct
                    .WhereIf(productIds?.Length > 0, x => productIds!.Contains(x.Id))
                    .Select(x => new SelectForPrintOrderProductParams()
                    {
                        ProductId = x.ProductId,
                        OrderProductId = x.Id
                    }).ToListAsync();
            await GroupByForPrintOrderProductAsync(orderId, query, organizationId, false, specificPrinterId,
                isMovedOrder, tableId);
        }

        /// <summary>
        /// Chooses the printers for each order line and groups the lines per printer. A
        /// specificPrinterId skips all routing and sends every line to that printer. Otherwise the
        /// order type picks which writer flag counts, and Serve orders also use the table's group.
        /// A given tableId replaces the stored table, so a moved order is routed by its new table.
        /// </summary>
        public async Task GroupByForPrintOrderProductAsync(int orderId, List<SelectForPrintOrderProductParams> printedProducts,
            int organizationId, bool orderCanceled = false, int? specificPrinterId = null, bool? isMovedOrder = null,
            int? tableId = null)
        {
            if (specificPrinterId != null)
            {
                await _PrintOrderReportToSpecificPrinterAsync(orderId, specificPrinterId.Value, printedProducts,
                    organizationId, orderCanceled);
                return;
            }

            await using var context = _factory.CreateDbContext();
            var predicate = PredicateBuilder.False<ProductPrinter>();

            // Stays 0 when the order has no table, or when the table row is not found, because
            // FirstOrDefaultAsync then returns the default int.
            var tableGroupId = 0;
            // Only Id, TableId and OrderTypeId are projected; the rest of the Order is not needed
            // for routing.
            var order = await context.Orders
                .Where(x => x.Id == orderId)
                .Select(x => new Order
                {
                    Id = x.Id,
                    TableId = tableId ?? x.TableId,
                    OrderTypeId = x.OrderTypeId
                }).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);
            // The product id is copied into a local before the lambda so each Or clause captures
            // its own value instead of the shared loop index. Starting from the False seed, each
            // Or widens the filter by one product.
            for (var index = 0; index < printedProducts.Count; index++)
            {
                var productId = printedProducts[index].ProductId;
                predicate = predicate.Or(x => x.ProductId == productId);
            }

            // One row per product–printer link, restricted to active, non-deleted order printers.
            // A printer linked to three of the printed products therefore appears three times,
            // each row carrying its ProductId and the printer's writer flags.
            var productAllPrinters =
                await context.ProductPrinters.Include(x => x.Printer)
                    .Where(predicate)
                    .Where(x => x.Printer.Deleted == false && x.Printer.IsActive == true)
                    .Where(x => x.Printer.PrinterTypeId == PrinterTypesEnum.Order.GetHashCode())
                    .Select(x => new ProductPrinterParams
                    {
                        PrinterId = x.Printer.Id,
                        TableGroupId = x.Printer.TableGroupId,
                        PrinterName = x.Printer.PrinterName,
                        ClientUUID = x.Printer.ClientUUID,
                        PrinterTypeEnum = x.Printer.PrinterTypeEnum,
                        ServeWriter = x.Printer.ServeWriter,
                        PacketWriter = x.Printer.PacketWriter,
                        ComeGetWriter = x.Printer.ComeGetWriter,
                        AnyTimeWriter = x.Printer.AnyTimeWriter,
                        ProductId = x.ProductId,
                        SelfServiceWriter = x.Printer.SelfServiceWriter,
                        NamedServiceWriter = x.Printer.NamedServiceWriter
                    }).ToListAsync();

            var productSelectedPrinters = new List<ProductPrinterParams>();

            // The table group is resolved once per order, since every line of the order shares the
            // same table.
            if (order.TableId != null)
            {
                var tableGroup = await context.Tables.Where(x => x.Id == order.TableId)
                    .Select(y => y.TableGroupId).FirstOrDefaultAsync();
                tableGroupId = tableGroup;
            }

            // Each line first gets printers specific to the order type, then every matching
            // AnyTime printer is added as well. CloneFor is given this line's ProductId and
            // OrderProductId, so later grouping can tell the lines apart.
            foreach (var pp in printedProducts)
            {
                if (order.OrderTypeEnum == OrderTypeEnums.Serve)
                {
                    // For Serve orders, printers in the table's group that have ServeWriter are
                    // preferred; this filter does not exclude AnyTime printers.
                    var restaurantPrinters = productAllPrinters.Where(p =>
                        p.TableGroupId == tableGroupId && p.ProductId == pp.ProductId && p.ServeWriter)
                        .Select(p => ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p)).ToList();
                    // Fallback used only when no group printer matched. For example, with a table
                    // in group 4 and printers only in group 2 plus one ungrouped Serve printer,
                    // the ungrouped, non-AnyTime printer is chosen.
                    if (restaurantPrinters.Count == 0)
                    {
                        var defaultPrinter = productAllPrinters
                            .Where(p => p.ProductId == pp.ProductId && p.TableGroupId == null && p.ServeWriter &&
                                        p.AnyTimeWriter == false)
                            .Select(p => ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p));
                        productSelectedPrinters.AddRange(defaultPrinter);
                    }
                    else
                    {
                        productSelectedPrinters.AddRange(restaurantPrinters);
                    }
                }
                else if (order.OrderTypeEnum == OrderTypeEnums.Packet)
                {
                    // Non-Serve types ignore table groups: any printer linked to the product that
                    // has this type's writer flag and is not an AnyTime printer is chosen.
                    var packetPrinters = productAllPrinters.Where(p => p.PacketWriter).Where(p =>
                        p.ProductId == pp.ProductId && p.AnyTimeWriter == false).Select(p =>
                        ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p));
                    productSelectedPrinters.AddRange(packetPrinters);
                }
                else if (order.OrderTypeEnum == OrderTypeEnums.ComeGetIt)
                {
                    // Same rule as the Packet branch, keyed on ComeGetWriter.
                    var qrPrinters = productAllPrinters.Where(p => p.ComeGetWriter).Where(p =>
                        p.ProductId == pp.ProductId && p.AnyTimeWriter == false).Select(p =>
                        ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p));
                    productSelectedPrinters.AddRange(qrPrinters);
                }
                else if (order.OrderTypeEnum == OrderTypeEnums.SelfService)
                {
                    // Same rule keyed on SelfServiceWriter.
                    var qrPrinters = productAllPrinters.Where(p => p.SelfServiceWriter).Where(p =>
                        p.ProductId == pp.ProductId && p.AnyTimeWriter == false).Select(p =>
                        ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p));
                    productSelectedPrinters.AddRange(qrPrinters);
                }
                else if (order.OrderTypeEnum == OrderTypeEnums.NamedService)
                {
                    // Same rule keyed on NamedServiceWriter. An order type outside these five
                    // branches gets no type-specific printers, and the AnyTime step below also
                    // matches nothing for it.
                    var namedServicePrinters = productAllPrinters.Where(p => p.NamedServiceWriter).Where(p =>
                        p.ProductId == pp.ProductId && p.AnyTimeWriter == false).Select(p =>
                        ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p));
                    productSelectedPrinters.AddRange(namedServicePrinters);
                }

                // AnyTime printers are added for every line on top of the branch above, provided
                // they are linked to this product and carry the writer flag for the order's type.
                var defaultPrinters = productAllPrinters.Where(p => p.AnyTimeWriter).Where(p =>
                {
                    if (p.ProductId == pp.ProductId)
                    {
                        if ((order.OrderTypeEnum == OrderTypeEnums.Serve && p.ServeWriter) ||
                            (order.OrderTypeEnum == OrderTypeEnums.Packet && p.PacketWriter) ||
                            (order.OrderTypeEnum == OrderTypeEnums.ComeGetIt && p.ComeGetWriter) ||
                            (order.OrderTypeEnum == OrderTypeEnums.SelfService && p.SelfServiceWriter) ||
                            (order.OrderTypeEnum == OrderTypeEnums.NamedService && p.NamedServiceWriter))
                        {
                            return true;
                        }

                        return false;
                    }

                    return false;
                }).Select(p => ProductPrinterParams.CloneFor(pp.ProductId, pp.OrderProductId, p)).ToList();
                productSelectedPrinters.AddRange(defaultPrinters);
            }

            var printerInfo = new OrderPrinterParams
            {
                IsMovedOrder = isMovedOrder,
                OrderId = orderId,
                Products = productSelectedPrinters.GroupBy(
                    p => new { p.PrinterId, p.PrinterName, p.ClientUUID },
                    p => new { p.ProductId, p.OrderProductId })
                    .Select(g => new OrderProductPrinterParams
                    {
                        PrinterId = g.Key.PrinterId,
                        PrinterName = g.Key.PrinterName,
                        ClientUUID = g.Key.ClientUUID,
                        PrintedProducts = g.Select(x => new SelectForPrintOrderProductParams
                            {
                                ProductId = x.ProductId,
                                OrderProductId = x.OrderProductId
                            })
                            .ToList()
                    }).ToList(),
                OrganizationId = organizationId,
                OrderCanceled = orderCanceled
            };
            await _PrintOrderReportAsync(printerInfo);
        }

        /// <summary>
        /// Sends every given line to one printer, skipping table-group and writer-flag routing.
        /// </summary>
        private async Task _PrintOrderReportToSpecificPrinterAsync(int orderId, int specificPrinterId,
            List<SelectForPrintOrderProductParams> printedProducts, int organizationId, bool orderCanceled = false)
        {
            await using var context = _factory.CreateDbContext();
            // The order is loaded only to confirm it exists; its fields are not used afterwards.
            var order = await context.Orders
                .Where(x => x.Id == orderId)
                .Select(x => new Order
                {
                    Id = x.Id,
                    TableId = x.TableId,
                    OrderTypeId = x.OrderTypeId
                }).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);

            // The printer is matched on id alone, without the active, deleted, type or
            // organization filters that routing applies.
            var specificPrinter = await context.Printers
                .Where(x => x.Id == specificPrinterId)
                .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(specificPrinter, ErrorTypeEnum.PrinterNotFound);

            // IsMovedOrder stays null on this path, so the ticket title is chosen from the
            // canceled and extra rules, not the table-move title.
            var printerInfo = new OrderPrinterParams();
            printerInfo.OrderId = orderId;
            var specificProductPrinter = new OrderProductPrinterParams()
            {
                PrinterId = specificPrinter.Id,
                PrinterName = specificPrinter.PrinterName,
                ClientUUID = specificPrinter.ClientUUID,
                PrintedProducts = printedProducts.Select(x => new SelectForPrintOrderProductParams
                    {
                        ProductId = x.ProductId,
                        OrderProductId = x.OrderProductId
                    })
                    .ToList()
            };
            printerInfo.Products = new List<OrderProductPrinterParams> { specificProductPrinter };
            printerInfo.OrganizationId = organizationId;
            printerInfo.OrderCanceled = orderCanceled;

            await _PrintOrderReportAsync(printerInfo);
        }

        /// <summary>
        /// Renders one kitchen ticket per printer entry in config and saves them all as log
        /// entries. The full order is loaded once, its lines are filtered to the order-line ids in
        /// config and grouped, and the template is loaded once and then re-fed data for each
        /// printer.
        /// </summary>
        private async Task _PrintOrderReportAsync(OrderPrinterParams config)
        {
            ProcessCheckManager.CheckIdError(config.OrderId);
            await using var context = _factory.CreateDbContext();
            var orderQuery = context.Orders.Where(x => x.Id == config.OrderId).AsQueryable();
            // SelectOrderBo reshapes the query before execution, so the loaded order already
            // carries the Products collection used below.
            orderQuery = _orderQuery.SelectOrderBo(orderQuery);
            var order = await orderQuery.FirstOrDefaultAsync();
            var orderBo = _mapper.Map<OrderBo>(order);

            // These are order-line ids gathered from every printer entry, so the filter below
            // keeps only lines that are being printed anywhere.
            var productIds = config.Products.SelectMany(x => x.PrintedProducts.Select(y => y.OrderProductId))
                .ToList();
            var orderProducts = order.Products.Where(x => productIds.Contains(x.Id)).ToList();
            var orderProductsBo = _mapper.Map<List<OrderProductBo>>(orderProducts);

            // Non-Serve orders have no meaningful table, so the template's table-name slot shows
            // the order type instead.
            if (orderBo.OrderTypeId != OrderTypeEnums.Serve.GetHashCode())
                orderBo.TableName = orderBo.Type;

            if (config.IsMovedOrder == true)
            {
                orderBo.Title = "Masa Aktarım Fişi";
            }
            else
            {
                // hasExtra looks at all of the order's lines, not only the printed ones, so a
                // single extra line anywhere switches the non-canceled title.
                var hasExtra = order.Products.Count(x => x.Extra) > 0;
                orderBo.Title = config.OrderCanceled ? "İptal Mutfak Fişi" : hasExtra ? "İlave Mutfak Fişi" : "Mutfak Fişi";
            }
            // Lines identical in every key field collapse into one row with Count as the number of
            // lines and Price as their sum, each price rounded to 2 decimals first. For example,
            // two equal lines at 10.456 become one row with Count 2 and Price 20.92; lines
            // differing only in Note or Features stay separate.
            var orderProductBoGroup = orderProductsBo.GroupBy(
                c => new
                {
                    c.ProductId,
                    c.ProductName,
                    c.OrderId,
                    c.ServingId,
                    c.ServingName,
                    c.StatusId,
                    c.CurrencyUnit,
                    c.ProductMainId,
                    c.Note,
                    c.Features,
                    c.StatusNote,
                    c.ClientName
                }
            ).Select(
                gcs => new
                {
                    ProductId = gcs.Key.ProductId,
                    ProductName = gcs.Key.ProductName,
                    OrderId = gcs.Key.OrderId,
                    ServingId = gcs.Key.ServingId,
                    ServingName = gcs.Key.ServingName,
                    StatusId = gcs.Key.StatusId,
                    Price = gcs.Sum(x => Math.Round(Convert.ToDecimal(x.Price), 2)),
                    CurrencyUnit = gcs.Key.CurrencyUnit,
                    ProductMainId = gcs.Key.ProductMainId,
                    Note = gcs.Key.Note,
                    Count = gcs.Count(),
                    Features = gcs.Key.Features,
                    StatusNote = gcs.Key.StatusNote,
                    ClientName = gcs.Key.ClientName
                }).ToList();
            // The dashboard object is created once and reloaded with the organization's template
            // JSON; the report type comes from the mapped order.
            var report = StiReport.CreateNewDashboard();
            var reportProcess = await _GetReport(orderBo.ReportType, config.OrganizationId);
            var reportEntity = reportProcess.Data;
            ProcessCheckManager.CheckGetError(reportEntity, ErrorTypeEnum.ReportNotFound);
            report.LoadFromJson(reportEntity.ContentJson);

            var printerReportLogList = new List<PrinterReportLogCreateDto>();
            foreach (var item in config.Products)
            {
                // Rows are matched to a printer by ProductId, since the grouped rows no longer
                // carry order-line ids.
                var printedProducts = item.PrintedProducts.Select(x => x.ProductId).ToList();

                var data = orderProductBoGroup.Where(x => printedProducts.Contains(x.ProductId)).ToList();
                // Clearing the dictionary removes the previous printer's data sources before the
                // same names are registered again; otherwise stale rows could carry into this
                // render.
                report.Dictionary.Clear();
                report.RegData("Orders", orderBo);
                report.RegData("OrderProducts", data);
                await report.Dictionary.SynchronizeAsync();

                // The false argument renders without a progress display, which suits a server
                // call.
                report.Render(false);

                // Each render is packed to bytes and base64-encoded so it can be stored as text in
                // the log entry.
                var base64 = Convert.ToBase64String(report.SavePackedDocumentToByteArray());
                var log = new PrinterReportLogCreateDto()
                {
                    PrinterName = item.PrinterName,
                    ClientUuid = item.ClientUUID,
                    ReportTypeId = reportEntity.ReportTypeId,
                    MrtName = reportEntity.Name,
                    MrtContent = base64,
                    OrderId = config.OrderId
                };
                printerReportLogList.Add(log);
            }

            // All entries are saved in one call after the loop, so an exception while rendering
            // any printer's ticket leaves none of them saved.
            await _printerReportLogService.PrinterReportLogAddAsync(printerReportLogList);
        }

        /// <summary>
        /// Bill entry point. Unlike kitchen tickets, bill printers are not linked to products, so
        /// routing is per order: the same table-group and writer-flag rules are applied once to the
        /// organization's bill printers.
        /// </summary>
        public async Task PrintBillReport(int orderId, int organizationId, int? specificPrinterId = null)
        {
            if (specificPrinterId != null)
            {
                await _PrintBillReportToSpecificPrinterAsync(orderId, organizationId, specificPrinterId.Value);
                return;
            }

            // The organization check runs only on the routed path; the specific-printer branch
            // above returns before it.
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();

            var tableGroupId = 0;
            var order = await context.Orders
                .Where(x => x.Id == orderId)
                .Select(x => new Order
                {
                    Id = x.Id,
                    TableId = x.TableId,
                    OrderTypeId = x.OrderTypeId
                })
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);

            // Bill printers are not linked to products. They are chosen per order from the
            // organization's active bill printers.
            var productAllPrinters =
                await context.Printers
                    .Where(x => x.PrinterTypeId == PrinterTypesEnum.Bill.GetHashCode() && x.OrganizationId == organizationId)
                    .Where(x => x.Deleted == false && x.IsActive == true)
                    .Select(x =>
                        new
                        {
                            PrinterId = x.Id,
                            x.TableGroupId,
                            x.PrinterName,
                            x.ServeWriter,
                            x.PacketWriter,
                            x.ComeGetWriter,
                            x.AnyTimeWriter,
                            x.SelfServiceWriter,
                            x.NamedServiceWriter,
                            x.ClientUUID,
                        }
                    )
                    .ToListAsync();

            var printersSelected = new List<OrderBillPrinterParams>();

            // tableGroupId stays 0 without a table, or when the table row is not found, as in
            // kitchen routing.
            if (order.TableId != null)
            {
                var tableGroup = await context.Tables.Where(x => x.Id == order.TableId)
                    .Select(y => y.TableGroupId).FirstOrDefaultAsync();
                tableGroupId = tableGroup;
            }


            // Serve prefers bill printers in the table's group with ServeWriter, falling back to
            // ungrouped, non-AnyTime Serve printers only when none match.
            if (order.OrderTypeEnum == OrderTypeEnums.Serve)
            {
                var printersQuery = productAllPrinters
                    .Where(p => p.TableGroupId == tableGroupId).Where(p => p.ServeWriter)
                    .Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID })
                    .ToList();

                if (printersQuery.Count == 0)
                {
                    var defaultPrinter = productAllPrinters.Where(p => p.TableGroupId == null)
                        .Where(p => p.ServeWriter).Where(p => p.AnyTimeWriter == false).Select(p =>
                            new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
                    printersSelected.AddRange(defaultPrinter);
                }
                else
                {
                    printersSelected.AddRange(printersQuery);
                }
            }
            else if (order.OrderTypeEnum == OrderTypeEnums.Packet)
            {
                // Non-Serve types pick every non-AnyTime bill printer with the matching writer
                // flag, regardless of table group.
                var packetPrinters = productAllPrinters.Where(p => p.PacketWriter).Where(p => p.AnyTimeWriter == false)
                    .Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
                printersSelected.AddRange(packetPrinters);
            }
            else if (order.OrderTypeEnum == OrderTypeEnums.ComeGetIt)
            {
                var qrPrinters = productAllPrinters.Where(p => p.ComeGetWriter).Where(p => p.AnyTimeWriter == false)
                    .Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
                printersSelected.AddRange(qrPrinters);
            }
            else if (order.OrderTypeEnum == OrderTypeEnums.SelfService)
            {
                var qrPrinters = productAllPrinters.Where(p => p.SelfServiceWriter).Where(p => p.AnyTimeWriter == false)
                    .Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
                printersSelected.AddRange(qrPrinters);
            }
            else if (order.OrderTypeEnum == OrderTypeEnums.NamedService)
            {
                var namedServicePrinters = productAllPrinters.Where(p => p.NamedServiceWriter)
                    .Where(p => p.AnyTimeWriter == false)
                    .Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
                printersSelected.AddRange(namedServicePrinters);
            }

            // AnyTime bill printers with the flag for the order's type are added in every case,
            // alongside the printers chosen above.
            var defaultPrinters = productAllPrinters.Where(p => p.AnyTimeWriter).Where(p =>
            {
                if ((order.OrderTypeEnum == OrderTypeEnums.Serve && p.ServeWriter) ||
                    (order.OrderTypeEnum == OrderTypeEnums.Packet && p.PacketWriter) ||
                    (order.OrderTypeEnum == OrderTypeEnums.ComeGetIt && p.ComeGetWriter) ||
                    (order.OrderTypeEnum == OrderTypeEnums.SelfService && p.SelfServiceWriter) ||
                    (order.OrderTypeEnum == OrderTypeEnums.NamedService && p.NamedServiceWriter))
                {
                    return true;
                }

                return false;
            }).Select(p => new OrderBillPrinterParams { PrinterName = p.PrinterName, ClientUUID = p.ClientUUID });
            printersSelected.AddRange(defaultPrinters);

            await _PrintBillReportAsync(orderId, organizationId, printersSelected);
        }

        /// <summary>
        /// Sends the bill to one printer by id. The printer is matched on id alone, and the order
        /// is loaded only to confirm it exists.
        /// </summary>
        private async Task _PrintBillReportToSpecificPrinterAsync(int orderId, int organizationId, int specificPrinterId)
        {
            await using var context1 = _factory.CreateDbContext();
            var order = await context1.Orders
                .Where(x => x.Id == orderId)
                .Select(x => new Order
                {
                    Id = x.Id,
                    TableId = x.TableId,
                    OrderTypeId = x.OrderTypeId
                })
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);
            var specificPrinter = await context1.Printers
                .Where(x => x.Id == specificPrinterId)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(specificPrinter, ErrorTypeEnum.PrinterNotFound);
            var printersSelected = new List<OrderBillPrinterParams>
            {
                new OrderBillPrinterParams
                    { PrinterName = specificPrinter.PrinterName, ClientUUID = specificPrinter.ClientUUID }
            };

            await _PrintBillReportAsync(orderId, organizationId, printersSelected);
        }

        /// <summary>
        /// Renders the bill once and logs the same document for every printer in printParams, then
        /// marks the order as bill-printed. Canceled lines and payments of the Veresiye type are
        /// left out of the data.
        /// </summary>
        private async Task _PrintBillReportAsync(int orderId, int organizationId,
            List<OrderBillPrinterParams> printParams)
        {
            ProcessCheckManager.CheckIdError(orderId);
            await using var context = _factory.CreateDbContext();
            var orderQuery = context.Orders.Where(x => x.Id == orderId).AsQueryable();
            orderQuery = _orderQuery.SelectBillBo(orderQuery);
            // SelectBillBo shapes the query so the loaded order carries the Products and Payments
            // used below.
            var order = await orderQuery.FirstOrDefaultAsync();

            ProcessCheckManager.RaiseConditionalError(order == null, ErrorTypeEnum.OrderNotFound);
            var payments = _mapper.Map<List<PaymentBo>>(order
                .Payments.Where(x => x.OrderId == orderId && x.PaymentTypeId != PaymentTypeEnum.Veresiye.GetHashCode())
                .ToList());
            var orderBo = _mapper.Map<OrderBo>(order);
            // Canceled lines are dropped here, so they never appear on the bill or in the paid
            // counts below.
            var orderProducts = order.Products.Where(x => x.StatusEnum != OrderItemStatusEnum.Canceled).ToList();
            var orderProductsBo = _mapper.Map<List<OrderProductBo>>(orderProducts);
            orderBo.Title = "Hesap Fişi";
            // PayState is built per ProductId from selected lines over all lines of that product.
            // For example, with three lines of product 7 and two of them selected, each of those
            // lines gets the text "2/3 Ödendi"; with none selected it is empty.
            orderProductsBo.ForEach(x =>
            {
                var selected = orderProductsBo.Count(t => t.ProductId == x.ProductId && t.Selected == true);
                var payState = selected > 0
                    ? $"{selected}/{orderProductsBo.Count(p => p.ProductId == x.ProductId)} Ödendi"
                    : "";
                x.PayState = payState;
            });

            // Because PayState is the same for every line of one product, including it in the key
            // does not split that product's groups. Note and Features are not in this key, unlike
            // the kitchen grouping, so lines differing only in those fields merge here.
            var orderProductsBoGroup = orderProductsBo.GroupBy(
                c => new
                {
                    c.ProductId,
                    c.ProductName,
                    c.OrderId,
                    c.ServingId,
                    c.ServingName,
                    c.StatusId,
                    c.CurrencyUnit,
                    c.ProductMainId,
                    c.PayState,
                    c.StatusNote,
                    c.ClientName
                }
            ).Select(
                gcs => new
                {
                    ProductId = gcs.Key.ProductId,
                    ProductName = gcs.Key.ProductName,
                    OrderId = gcs.Key.OrderId,
                    ServingId = gcs.Key.ServingId,
                    ServingName = gcs.Key.ServingName,
                    StatusId = gcs.Key.StatusId,
                    Price = gcs.Sum(x => Math.Round(Convert.ToDecimal(x.Price), 2)),
                    CurrencyUnit = gcs.Key.CurrencyUnit,
                    ProductMainId = gcs.Key.ProductMainId,
                    Count = gcs.Count(),
                    PayState = gcs.Key.PayState,
                    StatusNote = gcs.Key.StatusNote,
                    ClientName = gcs.Key.ClientName
                }).ToList();


            var report = StiReport.CreateNewDashboard();
            // The bill always uses the PaymentReceipt template type, whatever the order type is.
            var reportProcess = await _GetReport(ReportTypesEnum.PaymentReceipt, organizationId);
            var reportEntity = reportProcess.Data;
            ProcessCheckManager.CheckGetError(reportEntity, ErrorTypeEnum.ReportNotFound);
            report.LoadFromJson(reportEntity.ContentJson);
            // Clearing the dictionary before registering data keeps only the three sources
            // registered below for the synchronize and render steps.
            report.Dictionary.Clear();

            report.RegData("Orders", orderBo);
            report.RegData("OrderProducts", orderProductsBoGroup);
            report.RegData("Payments", payments);
            await report.Dictionary.SynchronizeAsync();
            report.Render(false);
            // Rendered and packed only once; every printer entry below receives the same base64
            // content.
            var data = report.SavePackedDocumentToByteArray();
            var base64 = Convert.ToBase64String(data);

            var logs = printParams.Select(item => new PrinterReportLogCreateDto()
            {
                PrinterName = item.PrinterName,
                ClientUuid = item.ClientUUID,
                ReportTypeId = reportEntity.ReportTypeId,
                MrtName = reportEntity.Name,
                MrtContent = base64,
                OrderId = orderId
            }).ToList();
            await _printerReportLogService.PrinterReportLogAddAsync(logs);
            // Uses this method's own context, so the flag is written only after the logs call has
            // returned without throwing.
            await _UpdateOrderBillPrinted(orderId, context);
        }

        /// <summary>
        /// Builds one random OrderBo; AutoFaker fills every property these rules leave out. Dates
        /// are formatted as "dd/MM/yyyy HH:mm" with the invariant culture, so the text does not
        /// depend on the server's locale.
        /// </summary>
        private OrderBo GenerateFakeOrder()
        {
            var fakeOrder = new AutoFaker<OrderBo>()
                .RuleFor(fake => fake.Id, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.Date,
                    fake => fake.Date.Past(0, DateTime.Now).ToString("dd/MM/yyyy HH:mm",
                        System.Globalization.CultureInfo.InvariantCulture))
                .RuleFor(fake => fake.EndOfDay,
                    fake => fake.Date.Past(0, DateTime.Now).ToString("dd/MM/yyyy HH:mm",
                        System.Globalization.CultureInfo.InvariantCulture))
                .RuleFor(fake => fake.EndOfDayNo, fake => fake.Random.Int(1, 10))
                .RuleFor(fake => fake.OrderNo, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.ClientName, fake => fake.Lorem.Word())
                .RuleFor(fake => fake.EmployeeName, fake => fake.Person.FirstName)
                .RuleFor(fake => fake.EmployeeLastName, fake => fake.Person.LastName)
                .RuleFor(fake => fake.EmployeeId, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.OrganizationId, 1)
                .RuleFor(fake => fake.OrderStatusId, fake => (int)fake.PickRandom<OrderStatusEnums>())
                .RuleFor(fake => fake.OrderSourceId, fake => (int)fake.PickRandom<OrderSourceEnum>())
                .RuleFor(fake => fake.EndOfDayId, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.Country, fake => fake.Address.Country())
                .RuleFor(fake => fake.Deleted, fake => fake.Random.Int(1, 2) % 2 == 0)
                .RuleFor(fake => fake.District, fake => fake.Address.State())
                .RuleFor(fake => fake.CustomerId, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.AddressId, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.Province, fake => fake.Address.City())
                .RuleFor(fake => fake.TableName, fake => fake.Lorem.Word())
                .RuleFor(fake => fake.CustomerName, fake => fake.Person.FirstName)
                .RuleFor(fake => fake.CustomerLastName, fake => fake.Person.LastName)
                .RuleFor(fake => fake.CustomerPhoneNumber, fake => fake.Phone.PhoneNumber())
                .RuleFor(fake => fake.GeneralAddress, fake => fake.Address.StreetAddress())
                .RuleFor(fake => fake.OrderTypeId, fake => (int)fake.PickRandom<OrderTypeEnums>())
                .Generate();

            return fakeOrder;
        }

        /// <summary>
        /// Generates count random lines for one order, then groups them the same way the bill
        /// renderer does, so the result matches the rows a bill template receives. Count is
        /// overwritten by the group size, and fields outside the projection, such as Id, Note and
        /// Features, are left at their defaults.
        /// </summary>
        private List<OrderProductBo> GenerateFakeOrderProducts(int orderId, int count = 10)
        {
            return new AutoFaker<OrderProductBo>()
                .RuleFor(fake => fake.Id, fake => fake.Random.Int(1000, 10000))
                .RuleFor(fake => fake.ProductId, fake => fake.Random.Int(1000, 2000))
                .RuleFor(fake => fake.ProductMainId, fake => fake.Random.Int(2000, 3000))
                .RuleFor(fake => fake.ServingId, fake => fake.Random.Int(1, 5))
                .RuleFor(fake => fake.Count, fake => fake.Random.Int(1, 5))
                .RuleFor(fake => fake.OrderId, orderId)
                .RuleFor(fake => fake.CurrencyUnit, fake => "TRY")
                .RuleFor(fake => fake.Features, fake => string.Join("\r\n", fake.Lorem.Words(2)))
                .RuleFor(fake => fake.Note, fake => fake.Lorem.Sentence(wordCount: 1, range: 4))
                .RuleFor(fake => fake.ClientName, fake => fake.Lorem.Word())
                .RuleFor(fake => fake.PayState, fake => fake.Lorem.Word())
                .RuleFor(fake => fake.ProductName, fake => fake.Commerce.ProductName())
                .RuleFor(fake => fake.ServingName, fake => fake.Lorem.Word())
                .RuleFor(fake => fake.StatusNote, fake => fake.Lorem.Sentence(wordCount: 1, range: 4))
                .RuleFor(fake => fake.Count, fake => fake.Random.Int(1, 5))
                .RuleFor(fake => fake.StatusId, fake => (int)fake.PickRandom<OrderItemStatusEnum>())
                .Generate(count)
                .GroupBy(
                    c => new
                    {
                        c.ProductId,
                        c.ProductName,
                        c.OrderId,
                        c.ServingId,
                        c.ServingName,
                        c.StatusId,
                        c.CurrencyUnit,
                        c.ProductMainId,
                        c.PayState,
                        c.StatusNote,
                        c.ClientName
                    }
                ).Select(
                    gcs => new OrderProductBo
                    {
                        ProductId = gcs.Key.ProductId,
                        ProductName = gcs.Key.ProductName,
                        OrderId = gcs.Key.OrderId,
                        ServingId = gcs.Key.ServingId,
                        ServingName = gcs.Key.ServingName,
                        StatusId = gcs.Key.StatusId,
                        Price = gcs.Sum(x => Math.Round(Convert.ToDecimal(x.Price), 2)),
                        CurrencyUnit = gcs.Key.CurrencyUnit,
                        ProductMainId = gcs.Key.ProductMainId,
                        Count = gcs.Count(),
                        PayState = gcs.Key.PayState,
                        StatusNote = gcs.Key.StatusNote,
                        ClientName = gcs.Key.ClientName
                    }).ToList();
        }

        /// <summary>
        /// Generates count random payments for one order, with ids between 101 and 200 and a time
        /// formatted as "HH:mm".
        /// </summary>
        private List<PaymentBo> GenerateFakePayments(int orderId, int count = 3)
        {
            return new AutoFaker<PaymentBo>()
                .RuleFor(fake => fake.Id, fake => fake.Random.Int(101, 200))
                .RuleFor(fake => fake.OrderId, orderId)
                .RuleFor(fake => fake.EmployeeName, fake => fake.Person.FirstName)
                .RuleFor(fake => fake.EmployeeLastName, fake => fake.Person.LastName)
                .RuleFor(fake => fake.EmployeeId, fake => fake.Random.Int(1, 100))
                .RuleFor(fake => fake.Time, fake => fake.Date.Past(0, DateTime.Now).ToString("HH:mm"))
                .RuleFor(fake => fake.PaymentTypeId, fake => (int)fake.PickRandom<PaymentTypeEnum>())
                .RuleFor(fake => fake.PaymentTypeName, fake => fake.PickRandom<PaymentTypeEnum>().ToString())
                .RuleFor(fake => fake.PaymentMethodId, fake => (int)fake.PickRandom<PaymentMethodEnum>())
                .RuleFor(fake => fake.PaymentMethodName, fake => fake.PickRandom<PaymentMethodEnum>().ToString())
                .Generate(count);
        }

        /// <summary>
        /// Builds a bill-shaped sample: one fake order, three payments and up to ten grouped lines,
        /// all sharing the order's random id.
        /// </summary>
        public FakeBillReportDto CreateFakeBillReport()
        {
            var fakeOrder = GenerateFakeOrder();
            var fakePayments = GenerateFakePayments(fakeOrder.Id);
            var fakeOrderProducts = GenerateFakeOrderProducts(fakeOrder.Id);

            var fakeOrderParams = new FakeBillReportDto()
            {
                Orders = fakeOrder,
                OrderProducts = fakeOrderProducts,
                Payments = fakePayments
            };
            return fakeOrderParams;
        }

        /// <summary>
        /// Builds a kitchen-ticket-shaped sample with the same order and line generators, without
        /// payments.
        /// </summary>
        public FakeOrderReportDto CreateFakeOrderReport()
        {
            var fakeOrder = GenerateFakeOrder();
            var fakeOrderProducts = GenerateFakeOrderProducts(fakeOrder.Id);

            var fakeOrderParams = new FakeOrderReportDto()
            {
                Orders = fakeOrder,
                OrderProducts = fakeOrderProducts,
            };
            return fakeOrderParams;
        }

        /// <summary>
        /// Loads the full order through the context it is given and sets IsBillPrinted; a missing
        /// order returns silently without an error.
        /// </summary>
        private async Task _UpdateOrderBillPrinted(int orderId, PrisarelContext context)
        {
            var order = await context.Orders
                .Where(x => x.Id == orderId)
                .FirstOrDefaultAsync();
            if (order == null) return;
            order.IsBillPrinted = true;
            await context.UpdateAsyncExt(order);
        }
    }
}
