/*
 * Shapes for passing address data in and out of the service layer. The create variants carry
 * country and province as ids, an optional takeaway-area id and optional coordinates. They differ
 * only in the owner id they carry: none, a user id or an organization id. AddressDto is the read
 * shape: it pairs each id with a resolved name string and nests the takeaway area as a
 * TakeawayAreaDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    /// <summary>
    /// Carries no owner id of its own, unlike the user and organization create variants below.
    /// </summary>
    public class AddressCreateDto
    {
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int ProvinceId { get; set; }
        /// <summary>
        /// Nullable, so an address can be created without linking a takeaway area; null leaves it
        /// unset.
        /// </summary>
        public int? TakeawayAreaId { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, so an address may have no coordinates at
        /// all.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string PhoneNumber { get; set; }
        
        /// <summary>
        /// Only the alternate phone number is marked nullable with string?; the other strings carry
        /// no such annotation.
        /// </summary>
        public string? AltPhoneNumber { get; set; }
    }
    
    /// <summary>
    /// Holds both the numeric ids and the display names for country and province, while the
    /// takeaway area comes as a nested object rather than an id.
    /// </summary>
    public class AddressDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
        public string Country { get; set; }
        public int ProvinceId { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public TakeawayAreaDto TakeawayArea { get; set; }
        public string PhoneNumber { get; set; }
        
        public string? AltPhoneNumber { get; set; }
    }

    public class CountryDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
    
    /// <summary>
    /// Unlike the other create variants, this one has no TakeawayAreaId field, but it does have
    /// OrganizationId.
    /// </summary>
    public class OrganizationAddressCreateDto
    {
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int ProvinceId { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int OrganizationId { get; set; }
        public string PhoneNumber { get; set; }

        public string? AltPhoneNumber { get; set; }
    }
    
    public class ProvinceDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
    
    public class SubUserAddressCreateDto
    {
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int ProvinceId { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int? TakeawayAreaId { get; set; }
        public string PhoneNumber { get; set; }

        public string? AltPhoneNumber { get; set; }
    }
    
    /// <summary>
    /// Same fields as SubUserAddressCreateDto plus a UserId.
    /// </summary>
    public class UserAddressCreateDto
    {
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int ProvinceId { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int UserId { get; set; }
        public int? TakeawayAreaId { get; set; }
        public string PhoneNumber { get; set; }

        public string? AltPhoneNumber { get; set; }
    }
}
