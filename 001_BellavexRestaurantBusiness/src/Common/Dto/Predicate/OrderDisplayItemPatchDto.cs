/*
 * Carries one item id with an integer display value.
 */
namespace Bellavex.Restaurant.Business.Common.Dto.Predicate;

public class OrderDisplayItemPatchDto
{
  public int ItemId
  {
    get; set;
  }
  public int OrderDisplay
  {
    get; set;
  }
}
