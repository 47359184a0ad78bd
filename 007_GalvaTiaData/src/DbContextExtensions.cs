/*
 * Extension helpers on the context that run raw SQL and report whether it changed rows, or open a
 * transaction wrapper.
 */
using GalvaTia.Data.Infrastructure;
using Microsoft.EntityFrameworkCore;

namespace GalvaTia.Data
{
    public static class DbContextExtensions
    {
        public static bool AddExt(this GalvaTiaContext context, string sqlQuery)
        {
            var currentRowIndex = context.Database.ExecuteSqlRaw(sqlQuery);
            // The result is the count of affected rows, so zero or a negative count returns false.
            if (currentRowIndex <= 0)
                return false;
            return true;
        }

        public static DbContextTransactionWrapper BeginTransactionWrapper(this GalvaTiaContext context)
        {
            return new DbContextTransactionWrapper(context);
        }
    }
}
