/*
 * Declares an Entity Framework Core migration for PrisarelContext, ordered among migrations by its
 * timestamped identifier.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220428111228_MaterialUnitPrice")]
    public partial class MaterialUnitPrice : Migration
    {
        /// <summary>
        /// Empty parameterless constructor, through which the migration tooling can instantiate
        /// this class.
        /// </summary>
        public MaterialUnitPrice()
        {
        }
    }
}
