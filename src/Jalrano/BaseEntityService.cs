/*
 * Wraps one entity set of an injected DbContext with query and write helpers. Every write method
 * stages its change and at once calls SaveChangesAsync, returning the number of state entries
 * written; that save also flushes any other pending changes tracked by the same context.
 * UpdateAsync works through IgnoreNullValues, which writes only non-key properties that hold a
 * value.
 */
using Microsoft.EntityFrameworkCore;
using Jalrano.DependencyInjection;
using System.Collections.Generic;

namespace Jalrano;




public class BaseEntityService<T>(DbContext context) : IService where T : class
{
    protected readonly DbContext _context = context;

    public System.Data.IDbConnection DbConnection()
    {
        return _context.Database.GetDbConnection();
    }


    public DbContext Context()
    {
        return _context;
    }
    public IQueryable<T> Find()
    {
        return _context.Set<T>().AsQueryable();
    }

    public async Task<int> AddAsync(T entity)
    {
        await _context.Set<T>().AddAsync(entity);
        return await _context.SaveChangesAsync();
    }
    public async Task<int> AddRangeAsync(List<T> entities)
    {
        await _context.Set<T>().AddRangeAsync(entities);
        return await _context.SaveChangesAsync();
    }

    public async Task<int> UpdateAsync(T entity)
    {
        return await IgnoreNullValues(entity);
    }


    public async Task<int> UpdateRangeAsync(List<T> entities)
    {
        // UpdateRange marks every property modified, nulls included, unlike UpdateAsync.
        _context.Set<T>().UpdateRange(entities);
        return await _context.SaveChangesAsync();
    }


    /// <summary>
    /// 更新实体，跳过主键及值为null的属性
    /// </summary>
    private async Task<int> IgnoreNullValues(T entity)
    {
        // Attach starts tracking the entity; it throws if another instance with the same key is
        // already tracked by this context.
        _context.Attach(entity);
        var entry = _context.Entry(entity);
        foreach (var propertyEntry in entry.Properties)
        {
            if (IsPrimaryKeyProperty(propertyEntry.Metadata.Name))
            {
                // 跳过主键属性
                propertyEntry.IsModified = false;
            }
            else if (propertyEntry.CurrentValue == null)
            {
                // Null values are never written, so UpdateAsync cannot clear a column: with Name
                // null and Age 5, only Age is updated.
                propertyEntry.IsModified = false;
            }
            else
            {
                propertyEntry.IsModified = true;
            }

        }


        return await _context.SaveChangesAsync();
    }

    private bool IsPrimaryKeyProperty(string propertyName)
    {
        // Throws if T is not in the model or has no primary key.
        return _context.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties.Any(p => p.Name == propertyName);
    }


    public async Task<int> RemoveAsync(T entity)
    {
        _context.Set<T>().Remove(entity);
        return await _context.SaveChangesAsync();
    }


    public async Task<int> RemoveRangeAsync(List<T> entities)
    {
        _context.Set<T>().RemoveRange(entities);
        return await _context.SaveChangesAsync();
    }
}
