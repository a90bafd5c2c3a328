/*
 * Recovers the DbContext that owns a DbSet by reading the set's non-public instance field _context
 * through reflection and casting the value.
 */
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace JallaLio.ModelClass
{
    public static class ContextExtention
    {
        public static DbContext GetContext<TEntity>(this DbSet<TEntity> dbSet) where TEntity : class    
=> (DbContext)dbSet.GetType()
            .GetTypeInfo().GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(dbSet);
    }
}
