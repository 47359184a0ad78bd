/*
 * Builds Entity Framework Core projections that turn address, country and province queries into
 * DTOs. Each method appends a Select to the IQueryable it receives and returns it unexecuted, so
 * the caller can still add filtering, ordering or paging. The database is queried only when the
 * result is enumerated. Only SelectSummary reaches into related rows, flattening country and
 * province names and nesting a takeaway area.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class AddressQuery
    {
        public IQueryable<AddressDto> SelectSummary(IQueryable<Address> query)
        {
            // The takeaway area is kept only when it exists and its Deleted flag is false. An
            // address linked to an area with Deleted true gets TakeawayArea null, the same as an
            // address with no area at all.
            var finalQuery = query
                .Include(x => x.Country)
                .Include(x => x.Province)
                .Include(x => x.TakeawayArea)
                .Select(x => new AddressDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Country = x.Country.Name,
                    CountryId = x.CountryId,
                    ProvinceId = x.ProvinceId,
                    Province = x.Province.Name,
                    District = x.District,
                    Latitude = x.Latitude,
                    Longitude = x.Longitude,
                    GeneralAddress = x.GeneralAddress,
                    PhoneNumber = x.PhoneNumber,
                    AltPhoneNumber = x.AltPhoneNumber,
                    TakeawayArea = x.TakeawayArea != null && x.TakeawayArea.Deleted == false ? new TakeawayAreaDto
                    {
                        Id = x.TakeawayArea.Id,
                        MinimumPrice = x.TakeawayArea.MinimumPrice,
                        Name = x.TakeawayArea.Name
                    } : null
                });
            return finalQuery;
        }
        /// <summary>
        /// This method and SelectProvinceSummary reduce each row to Id and Name and read no related
        /// data.
        /// </summary>
        public IQueryable<CountryDto> SelectCountrySummary(IQueryable<Country> query)
        {
            var finalQuery = query
                .Select(x => new CountryDto
                {
                    Id = x.Id,
                    Name = x.Name,
                });
            return finalQuery;
        }
        public IQueryable<ProvinceDto> SelectProvinceSummary(IQueryable<Province> query)
        {
            var finalQuery = query
                .Select(x => new ProvinceDto
                {
                    Id = x.Id,
                    Name = x.Name,
                });
            return finalQuery;
        }
    }
}
