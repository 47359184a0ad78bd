/*
 * Serves a filtered list of payment sources at GET api/v1/PaymentSource. It passes the query
 * parameters to PaymentSourceService.GetAllAsync and returns the result through
 * ResponseBuilder.Success.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Params;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class PaymentSourceController : ControllerBase
{
    private readonly PaymentSourceService _textDataService;
    private readonly ResponseBuilder _res;

    public PaymentSourceController(PaymentSourceService textDataService, ResponseBuilder res)
    {
        _textDataService = textDataService;
        _res = res;
    }


    [HttpGet]
    public async Task<IActionResult> GetAll([FromQuery] PaymentSourceParams prm)
    {
        // Query filters go straight to the service and are neither checked nor altered here.
        var text = await _textDataService.GetAllAsync(prm);
        return Ok(_res.Success(text));
    }

}
