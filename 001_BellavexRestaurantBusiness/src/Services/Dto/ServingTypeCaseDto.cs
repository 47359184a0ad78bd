/*
 * Minimal serving type with id, name and SystemDefined flag, and no translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingTypeCaseDto
{
    public int Id { get; set; }

    public string Name { get; set; }

    public bool SystemDefined { get; set; }
}
