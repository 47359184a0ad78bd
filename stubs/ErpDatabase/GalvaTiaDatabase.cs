// Stand-in for the outside ERP database (GalvaTia, SQL Server; shared/DESIGN.md): makes it afresh from GalvaTia.sql (its
// tables and a few cards) through the SQL Server stand-in, so that the integration's GalvaTiaCon (e.g.
// "Server=.;Database=GalvaTia;Trusted_Connection=True") reaches it. Without .NET: sqlite3 <data dir>/GalvaTia.db < GalvaTia.sql
using Microsoft.EntityFrameworkCore;

namespace ErpDatabase
{
    public static class GalvaTiaDatabase
    {
        public static void Create(string connectionString)
        {
            using var context = new DbContext(new DbContextOptionsBuilder().UseSqlServer(connectionString).Options);
            context.Database.EnsureDeleted();
            using var script = new StreamReader(typeof(GalvaTiaDatabase).Assembly.GetManifestResourceStream("GalvaTia.sql")!);
            context.Database.ExecuteSqlRaw(script.ReadToEnd());
        }
    }
}
