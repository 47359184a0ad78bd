using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations;

[DbContext(typeof(PrisarelContext))]
[Migration("20220430074813_RemoveMeasureUnit_From_ServingRecipe_And_FeatureRecipe_Items")]
public partial class RemoveMeasureUnit_From_ServingRecipe_And_FeatureRecipe_Items : Migration
{
}
