/*
 * Plain pair of an integer id and a string name.
 */
namespace Bellavex.Restaurant.Business.Common.Dto;

public class RecordScopeDto
{
    public int Id { get; set; }
    public string Name { get; set; }
}
