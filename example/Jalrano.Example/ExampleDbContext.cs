/*
 * EF Core context for the example; its Products set gives the Product table.
 */
using Microsoft.EntityFrameworkCore;

namespace Jalrano.Example;

public class ExampleDbContext(DbContextOptions<ExampleDbContext> options) : AppDbContext<ExampleDbContext>(options)
{
    public DbSet<Product> Products => Set<Product>();
}
