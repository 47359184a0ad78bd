using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Tests.Entity;

// Lookup rows are built from the [DbLookup] enums of the entity assembly only.
public class LookupItemTests
{
    [Fact]
    public void Lookup_items_come_from_DbLookup_enums_with_value_and_description()
    {
        var items = LookupItem.GetEnumsAsLookupItems();

        var canceled = Assert.Single(items, x => x.Category == nameof(OrderStatusEnums) && x.Code == nameof(OrderStatusEnums.Canceled));
        Assert.Equal((int)OrderStatusEnums.Canceled, canceled.Value);
        Assert.Equal("İptal", canceled.Name);
        Assert.Equal(0, canceled.Id);
        Assert.Equal(Enum.GetNames<TableStatusEnums>().Length, items.Count(x => x.Category == nameof(TableStatusEnums)));
        // PaymentTypeEnum carries no [DbLookup].
        Assert.DoesNotContain(items, x => x.Category == nameof(PaymentTypeEnum));
    }
}
