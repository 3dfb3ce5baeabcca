/*
 * Entity stored by the example; EF Core takes Id as its key by convention.
 */
namespace Jalrano.Example;

public class Product
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public double? Price { get; set; }
}
