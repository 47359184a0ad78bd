/*
 * Keys user-to-config rows by UserId and ApplicationConfigId; with UserId first, the key's index
 * also serves lookups by user.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class ApplicationConfigUserConfiguration : IEntityTypeConfiguration<ApplicationConfigUser>
    {
        public void Configure(EntityTypeBuilder<ApplicationConfigUser> builder)
        {
            builder.HasKey(x => new {x.UserId, x.ApplicationConfigId});
        }
    }
}
