/*
 * Turns organization queries into three DTO shapes of differing width and narrows them by optional
 * criteria. Filter works on the entity query and has to run before a Select method, because the
 * projections change the element type and some filtered columns, such as CompanyId and
 * TrackStocks, are absent from the summary shape. SelectDetail and SelectSummary share most of
 * their mapping, including default language, currency, translation languages and head office,
 * while only the detail shape adds company, address, info, stock tracking and the deleted flag.
 * Every method composes IQueryable expressions, so nothing reaches the database until the caller
 * enumerates the result.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of queries; each method only extends
    /// the query it is given.
    /// </summary>
    public class OrganizationQuery
    {
        /// <summary>
        /// Builds the widest organization view from navigation properties read inside the
        /// projection, which EF Core turns into joins and subqueries. Address and HeadOffice become
        /// null when the organization has none, whereas DefaultLanguage and DefaultCurrencyUnit are
        /// always created as DTOs. LanguageForTranslate goes through its join rows to each
        /// Language, so an organization with no translation languages gets an empty list rather
        /// than null.
        /// </summary>
        public IQueryable<OrganizationDetailDto> SelectDetail(IQueryable<Organization> query)
        {
            return query
                .Include(x => x.Company)
                .Include(x => x.DefaultLanguage)
                .Include(x => x.DefaultCurrencyUnit)
                .Include(x => x.LanguageForTranslate).ThenInclude(x => x.Language)
                .Include(x => x.Address.Province)
                .Include(x => x.Address.Country)
                .Include(x => x.HeadOffice)
                .Select(x => new OrganizationDetailDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Company = x.Company.Name,
                    CompanyId = x.Company.Id,
                    Deleted = x.Deleted,
                    Info = x.Info,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    MovedOrderReprintMode = x.MovedOrderReprintMode,
                    GenerateServeOrderNo = x.GenerateServeOrderNo,
                    GeneratePacketOrderNo = x.GeneratePacketOrderNo,
                    GenerateComeGetOrderNo = x.GenerateComeGetOrderNo,
                    GenerateSelfServiceOrderNo = x.GenerateSelfServiceOrderNo,
                    GenerateNamedServiceOrderNo = x.GenerateNamedServiceOrderNo,
                    MaxOrderNoStart = x.MaxOrderNoStart,
                    ServeMaxOrderNoStart = x.ServeMaxOrderNoStart,
                    PacketMaxOrderNoStart = x.PacketMaxOrderNoStart,
                    ComeGetMaxOrderNoStart = x.ComeGetMaxOrderNoStart,
                    SelfServiceMaxOrderNoStart = x.SelfServiceMaxOrderNoStart,
                    NamedServiceMaxOrderNoStart = x.NamedServiceMaxOrderNoStart,
                    TrackStocks = x.TrackStocks,
                    Key = x.Key,
                    Address = x.Address != null ? new AddressDto
                    {
                        Id = x.Address.Id,
                        Name = x.Address.Name,
                        CountryId = x.Address.CountryId,
                        Country = x.Address.Country.Name,
                        ProvinceId = x.Address.ProvinceId,
                        Province = x.Address.Province.Name,
                        District = x.Address.District,
                        GeneralAddress = x.Address.GeneralAddress,
                        Latitude = x.Address.Latitude,
                        Longitude = x.Address.Longitude
                    } : null,
                    DefaultLanguage = new LanguageDto
                    {
                        Id = x.DefaultLanguage.Id,
                        Name = x.DefaultLanguage.Name,
                        NativeName = x.DefaultLanguage.NativeName,
                        Code = x.DefaultLanguage.Code
                    },
                    DefaultCurrencyUnit = new CurrencyUnitDto
                    {
                        Id = x.DefaultCurrencyUnit.Id,
                        Name = x.DefaultCurrencyUnit.Name,
                        Code = x.DefaultCurrencyUnit.Code
                    },
                    DefaultLanguageId = x.DefaultLanguageId,
                    DefaultCurrencyUnitId = x.DefaultCurrencyUnitId,
                    WarehouseCode = x.WarehouseCode,
                    LanguageForTranslate = x.LanguageForTranslate.Select(z => new LanguageDto
                    {
                        Id = z.Language.Id,
                        Name = z.Language.Name,
                        NativeName = z.Language.NativeName,
                        Code = z.Language.Code
                    }).ToList(),
                    IsBranch = x.IsBranch,
                    PermissionKey = x.PermissionKey,
                    HeadOffice = x.HeadOffice != null ? new OrganizationKeyValueDto
                    {
                        Id = x.HeadOffice.Id,
                        Name = x.HeadOffice.Name
                    } : null
                });
        }

        /// <summary>
        /// Builds the lighter list view: the same mapping as SelectDetail without company, address,
        /// info, stock tracking and the deleted flag, so callers needing those must use
        /// SelectDetail. The members shared by both projections have to be kept in step by hand
        /// when either one is edited.
        /// </summary>
        public IQueryable<OrganizationDto> SelectSummary(IQueryable<Organization> query)
        {
            return query
                .Include(x => x.DefaultLanguage)
                .Include(x => x.DefaultCurrencyUnit)
                .Include(x => x.LanguageForTranslate).ThenInclude(x => x.Language)
                .Include(x => x.HeadOffice)
                .Select(x => new OrganizationDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    MovedOrderReprintMode = x.MovedOrderReprintMode,
                    GenerateServeOrderNo = x.GenerateServeOrderNo,
                    GeneratePacketOrderNo = x.GeneratePacketOrderNo,
                    GenerateComeGetOrderNo = x.GenerateComeGetOrderNo,
                    GenerateSelfServiceOrderNo = x.GenerateSelfServiceOrderNo,
                    GenerateNamedServiceOrderNo = x.GenerateNamedServiceOrderNo,
                    MaxOrderNoStart = x.MaxOrderNoStart,
                    ServeMaxOrderNoStart = x.ServeMaxOrderNoStart,
                    PacketMaxOrderNoStart = x.PacketMaxOrderNoStart,
                    ComeGetMaxOrderNoStart = x.ComeGetMaxOrderNoStart,
                    SelfServiceMaxOrderNoStart = x.SelfServiceMaxOrderNoStart,
                    NamedServiceMaxOrderNoStart = x.NamedServiceMaxOrderNoStart,
                    Key = x.Key,
                    DefaultLanguage = new LanguageDto
                    {
                        Id = x.DefaultLanguage.Id,
                        Name = x.DefaultLanguage.Name,
                        NativeName = x.DefaultLanguage.NativeName,
                        Code = x.DefaultLanguage.Code
                    },
                    DefaultCurrencyUnit = new CurrencyUnitDto
                    {
                        Id = x.DefaultCurrencyUnit.Id,
                        Name = x.DefaultCurrencyUnit.Name,
                        Code = x.DefaultCurrencyUnit.Code
                    },
                    DefaultLanguageId = x.DefaultLanguageId,
                    DefaultCurrencyUnitId = x.DefaultCurrencyUnitId,
                    WarehouseCode = x.WarehouseCode,
                    LanguageForTranslate = x.LanguageForTranslate.Select(z => new LanguageDto
                    {
                        Id = z.Language.Id,
                        Name = z.Language.Name,
                        NativeName = z.Language.NativeName,
                        Code = z.Language.Code
                    }).ToList(),
                    IsBranch = x.IsBranch,
                    PermissionKey = x.PermissionKey,
                    HeadOffice = x.HeadOffice != null ? new OrganizationKeyValueDto
                    {
                        Id = x.HeadOffice.Id,
                        Name = x.HeadOffice.Name
                    } : null
                });
        }

        /// <summary>
        /// Reads only Id, Name and Key from the organization row itself, touching no navigation
        /// property, so the generated query needs no joins.
        /// </summary>
        public IQueryable<OrganizationKeyValueDto> SelectKeyValue(IQueryable<Organization> query)
        {
            return query
                .Select(x => new OrganizationKeyValueDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Key = x.Key
                });
        }

        /// <summary>
        /// Narrows the entity query by each criterion the caller set and leaves the others open;
        /// criteria combine with AND because each Where is chained onto the previous result. For
        /// example, CompanyId 5 with both other ids 0 and TrackStocks null yields only the
        /// condition CompanyId == 5.
        /// </summary>
        public IQueryable<Organization> Filter(IQueryable<Organization> query, OrganizationGetAllParams prm, AppConfig config)
        {
            // Ids count as unset when zero or negative, so a value of 0 can never be filtered for.
            if(prm.DefaultLanguageId > 0)
            {
                query = query.Where(x => x.DefaultLanguageId == prm.DefaultLanguageId);
            }
            if (prm.DefaultCurrencyUnitId > 0)
            {
                query = query.Where(x => x.DefaultCurrencyUnitId == prm.DefaultCurrencyUnitId);
            }
            // CompanyId follows the same positive-only rule and restricts the result to the
            // organizations of that one company.
            if (prm.CompanyId > 0)
            {
                query = query.Where(x => x.CompanyId == prm.CompanyId);
            }
            // TrackStocks is nullable: null skips the filter, while true or false keeps only
            // organizations whose flag matches exactly.
            if (prm.TrackStocks.HasValue)
            {
                query = query.Where(x => x.TrackStocks == prm.TrackStocks);
            }
            // Returns the unprojected entity query so the caller can still sort, page or pass it
            // to one of the Select methods.
            return query;
        }
    }
}
