/*
 * Groups display entries into one batch; Items stays null until set.
 */
namespace Bellavex.Restaurant.Business.Common.Dto.Predicate;

public class OrderDisplayPatchDto
{
  public List<OrderDisplayItemPatchDto> Items { get; set; }
}
