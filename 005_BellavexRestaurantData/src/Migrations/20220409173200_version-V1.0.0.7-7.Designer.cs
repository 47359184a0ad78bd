using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restoran.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class versionV10077 : Migration
    {

        /// <summary>
        /// Empty constructor; with no Up or Down override here, applying or reverting this
        /// migration changes no schema unless another part of the partial class adds them.
        /// </summary>
        public versionV10077()
        {
        }
    }
}
