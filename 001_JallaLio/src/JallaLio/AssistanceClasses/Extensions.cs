/*
 * Reads entity T's mapped SQL table name from the EF Core model of a context.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
namespace JallaLio.AssistanceClasses
{
    public static class Extensions
    {
        public static string GetSqlTableName<T>(this BaseModelContext context) where T : class, new()
        {
            return context.Model.FindEntityType(typeof(T)).GetTableName();
        }
    }
}
