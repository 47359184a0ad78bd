/*
 * Holds an order source's id, name and display order value.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class OrderSourceDto
{
    public int Id { get; set; }
    public string Source { get; set; }
    public int DisplayOrder { get; set; }
}
