using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace PrisaRel.Data.Infrastructure
{
    /// <summary>
    /// Owns one transaction begun at construction; Commit and Rollback end it, and DisposeTransaction
    /// releases it (uncommitted work is discarded). After any of them the transaction is gone.
    /// </summary>
    public class DbContextTransactionWrapper
    {
        private IDbContextTransaction? _transaction;

        public DbContextTransactionWrapper(DbContext context)
        {
            _transaction = context.Database.BeginTransaction();
        }

        public void Commit()
        {
            _transaction!.Commit();
            DisposeTransaction();
        }

        public void Rollback()
        {
            _transaction?.Rollback();
            DisposeTransaction();
        }

        /// <summary>
        /// Idempotent: repeat calls and calls after Commit or Rollback do nothing.
        /// </summary>
        public void DisposeTransaction()
        {
            _transaction?.Dispose();
            _transaction = null;
        }
    }
}
