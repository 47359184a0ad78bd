/*
 * Exposes address endpoints over HTTP by passing each request straight to AddressService and
 * turning the awaited service result into a response through a Success extension on that result.
 * The controller keeps no state besides the injected service, which does the real work. Both
 * create actions ask for Created as the status code, while the others leave the status to the
 * extension.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Dto;

#endregion

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// The [controller] token resolves to "Address", so adding an organization address is POST
/// /api/v1/Address/organization and reading one is GET /api/v1/Address/7.
/// </summary>
[ApiController]
[Route("/api/v1/[controller]")]
public class AddressController : ControllerBase
{
    private readonly AddressService _addressService;

    public AddressController(AddressService addressService)
    {
        _addressService = addressService;
    }

    /// <summary>
    /// Only this action checks the organization address policy; the other seven actions all check
    /// the user address policy.
    /// </summary>
    [HttpPost("organization")]
    [PolicyAuthorize(PolicyEnum.MakeAddressOrganizationClaim)]
    public async Task<IActionResult> AddOrganizationAddress([FromBody] OrganizationAddressCreateDto data)
    {
        var result = await _addressService.AddOrganizationAddressAsync(data);

        return result.Success<AddressDto>(System.Net.HttpStatusCode.Created);
    }

    [HttpPost("user")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> AddUserAddress([FromBody] UserAddressCreateDto data)
    {
        var result = await _addressService.AddUserAddressAsync(data);

        return result.Success<AddressDto>(System.Net.HttpStatusCode.Created);
    }


    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> Update(int id, [FromBody] AddressCreateDto data)
    {
        var result = await _addressService.UpdateAsync(id, data);

        return result.Success<AddressDto>();
    }

    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> Delete(int id)
    {
        var result = await _addressService.DeleteAsync(id);

        return result.Success<Bellavex.Restaurant.Entity.Address>();
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> Get(int id)
    {
        var result = await _addressService.GetAsync(id);

        return result.Success<AddressDto>();
    }

    [HttpGet("user/{userId}")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> GetAllUserAddress(int userId)
    {
        var result = await _addressService.GetAllUserAddressAsync(userId);

        return result.Success<List<AddressDto>>();
    }

    /// <summary>
    /// Literal route segments outrank the {id} parameter, so GET /api/v1/Address/country reaches
    /// this action rather than Get.
    /// </summary>
    [HttpGet("country")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> GetAllCountry()
    {
        var result = await _addressService.GetAllCountryAsync();

        return result.Success<List<CountryDto>>();
    }

    /// <summary>
    /// countryId is not in the route template, so under ApiController binding it is read from the
    /// query string, as in GET /api/v1/Address/province?countryId=3.
    /// </summary>
    [HttpGet("province")]
    [PolicyAuthorize(PolicyEnum.MakeAddressUserClaim)]
    public async Task<IActionResult> GetAllProvince(int countryId)
    {
        var result = await _addressService.GetAllProvinceAsync(countryId);

        return result.Success<List<ProvinceDto>>();
    }
}
