/*
 * The configuration is empty, so UserRole keeps EF conventions plus the relationships defined from
 * the Role and User sides.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class UserRoleConfiguration : IEntityTypeConfiguration<UserRole>
{
   
    public void Configure(EntityTypeBuilder<UserRole> builder)
    {
    }
}
