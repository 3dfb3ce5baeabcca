/*
 * A generic DbContext base that passes its typed options to EF Core; both overrides only defer to
 * the base implementation.
 */
using Microsoft.EntityFrameworkCore;

namespace Jalrano;


public class AppDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options) where TDbContext : DbContext
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {

        base.OnConfiguring(optionsBuilder);
    }
}
