/*
 * Builds reusable LINQ pieces over Printer entities: Filter narrows a query by optional criteria,
 * and SelectSummary or SelectKeyValue project it into DTOs. The methods return IQueryable, so
 * callers chain them (filter first, then project) and the whole chain is translated into one
 * database query when enumerated. When PrinterTypeId is null, both projections substitute 10.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services;

public class PrinterQuery
{
    /// <summary>
    /// Produces the detailed view: writer flags, the printer's non-deleted products as key-value
    /// DTOs, and its table group. A printer with no table group gets a null TableGroup rather than
    /// an empty object.
    /// </summary>
    public IQueryable<PrinterDto> SelectSummary(IQueryable<Printer> query,
        int organizationId = 0)
    {
        // Products whose Product is marked deleted are dropped inside the projection, so the link
        // rows themselves need no deleted check.
        return query.Include(x => x.Products)
            .ThenInclude(y => y.Product)
            .Include(x => x.TableGroup)
            .Select(x =>
                new PrinterDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    PrinterClientDeviceId = x.PrinterClientDeviceId,
                    PrinterName = x.PrinterName,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    PrinterTypeId = x.PrinterTypeId == null ? 10 : x.PrinterTypeId.Value,
                    PrinterTypeName = x.PrinterTypeEnum.ToString(),
                    ServeWriter = x.ServeWriter,
                    PacketWriter = x.PacketWriter,
                    ComeGetWriter = x.ComeGetWriter,
                    SelfServiceWriter = x.SelfServiceWriter,
                    AnyTimeWriter = x.AnyTimeWriter,
                    NamedServiceWriter = x.NamedServiceWriter,
                    IsActive = x.IsActive,
                    Products = x.Products.Where(p => p.Product.Deleted == false).Select(z =>
                        new ProductKeyValueDto
                        {
                            Id = z.Product.Id,
                            Name = z.Product.Name,
                            DisplayOrder = z.Product.DisplayOrder,
                            TrackStock = z.Product.TrackStock,
                        }).ToList(),
                    TableGroup = x.TableGroup == null
                        ? null
                        : new TableGroupDto
                        {
                            Id = x.TableGroup.Id,
                            Name = x.TableGroup.Name
                        }
                });
    }

    /// <summary>
    /// Lighter projection for lists and dropdowns, carrying only id, name and printer type.
    /// </summary>
    public IQueryable<PrinterKeyValueDto> SelectKeyValue(IQueryable<Printer> query)
    {
        return query.Select(x =>
            new PrinterKeyValueDto
            {
                Id = x.Id,
                Name = x.Name,
                PrinterTypeId = x.PrinterTypeId ?? 10,
                PrinterTypeName = x.PrinterTypeEnum.ToString()
            });
    }

    /// <summary>
    /// Each criterion that is set adds a Where clause, and the clauses combine with AND. For
    /// example, IsActive true and ServeWriter false yield active printers that do not serve-write;
    /// a parameter object with nothing set returns the query unchanged.
    /// </summary>
    public IQueryable<Printer> Filter(IQueryable<Printer> query, PrinterGetAllParams prm)
    {
        // Zero or a negative value means no table group filter, so printers in every group are
        // kept.
        if (prm.TableGroupId > 0)
        {
            query = query.Where(x => x.TableGroupId == prm.TableGroupId);
        }

        // A null PrinterTypeId skips this filter, unlike the defaulting to 10 in the projections.
        if (prm.PrinterTypeId.HasValue)
        {
            query = query.Where(x => x.PrinterTypeId == prm.PrinterTypeId);
        }

        // Each nullable flag below filters only when it has a value, so false is a real filter and
        // not the same as unset.
        if (prm.IsActive.HasValue)
        {
            query = query.Where(x => x.IsActive == prm.IsActive);
        }

        if (prm.ServeWriter.HasValue)
        {
            query = query.Where(x => x.ServeWriter == prm.ServeWriter);
        }

        if (prm.PacketWriter.HasValue)
        {
            query = query.Where(x => x.PacketWriter == prm.PacketWriter);
        }

        if (prm.ComeGetWriter.HasValue)
        {
            query = query.Where(x => x.ComeGetWriter == prm.ComeGetWriter);
        }

        if (prm.SelfServiceWriter.HasValue)
        {
            query = query.Where(x => x.SelfServiceWriter == prm.SelfServiceWriter);
        }

        if (prm.NamedServiceWriter.HasValue)
        {
            query = query.Where(x => x.NamedServiceWriter == prm.NamedServiceWriter);
        }

        if (prm.AnyTimeWriter.HasValue)
        {
            query = query.Where(x => x.AnyTimeWriter == prm.AnyTimeWriter);
        }

        // Nothing has been executed yet; the caller decides when to enumerate.
        return query;
    }
}
