/*
 * Exposes Product reads and writes as dynamic controller actions, each delegating to
 * ProductService and wrapped by ResultFilter. Get uses FirstAsync, so a missing id throws. Delete
 * looks the product up through Get first, so deleting a missing id throws too.
 */
using Jalrano.DynamicController;
using Jalrano.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Jalrano.Example;

[ResultFilter]
public class ProductAppService(ProductService productService) : IApplicationService
{
    public async Task<Product> Get(int id)
    {
        return await productService.Find().FirstAsync(p => p.Id == id);
    }

    public async Task<List<Product>> GetList()
    {
        return await productService.Find().ToListAsync();
    }

    public async Task<int> Add(Product product)
    {
        return await productService.AddAsync(product);
    }

    public async Task<int> Update(Product product)
    {
        return await productService.UpdateAsync(product);
    }

    public async Task<int> Delete(int id)
    {
        return await productService.RemoveAsync(await Get(id));
    }
}
