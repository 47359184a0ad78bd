/*
 * Declares a partial Entity Framework Core migration class whose only member here is an empty
 * public constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data.Repositories;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class versionV1001 : Migration
    {
        /// <summary>
        /// Adds no work of its own beyond the base Migration constructor.
        /// </summary>
        public versionV1001()
        {
        }
    }

}
