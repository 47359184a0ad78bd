/*
 * Declares the api/v1/Register controller, which receives UserService, an AutoMapper IMapper and
 * ResponseBuilder through its constructor and keeps them in read-only fields. It declares no
 * action methods.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.Business.Services;


namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class RegisterController : ControllerBase
{
    private readonly UserService _userService;
    private readonly IMapper _mapper;
    private readonly ResponseBuilder _res;

    public RegisterController(UserService userService, IMapper mapper, ResponseBuilder res)
	{
        _userService = userService;
        _mapper = mapper;
        _res = res;
    }
}
