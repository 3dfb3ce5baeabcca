/*
 * Product data access over whichever DbContext the container resolves.
 */
using Microsoft.EntityFrameworkCore;

namespace Jalrano.Example;

public class ProductService(DbContext context) : BaseEntityService<Product>(context)
{
}
