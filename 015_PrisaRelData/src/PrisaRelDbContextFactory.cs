using Microsoft.EntityFrameworkCore;

namespace PrisaRel.Data
{
    /// <summary>
    /// Gives a new context on the registered options for each unit of work; the caller disposes it.
    /// </summary>
    public class PrisaRelDbContextFactory
    {
        private readonly DbContextOptions<PrisarelContext> _options;

        public PrisaRelDbContextFactory(DbContextOptions<PrisarelContext> options)
        {
            _options = options;
        }

        public PrisarelContext CreateContext()
        {
            return new PrisarelContext(_options);
        }
    }
}
