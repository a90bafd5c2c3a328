/*
 * Contains a reflection helper that reaches the DbContext behind a DbSet. It also holds two plain
 * data classes with no behavior that carry report rows.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace JallaLio.ModelClass
{
    public static class ContextExtention
    {
        public static DbContext GetContext<TEntity>(this DbSet<TEntity> dbSet)
        where TEntity : class
        {
            // Reads the non-public instance field _context declared on the set's runtime type.
            // GetField does not return private fields declared on base types. With no match it
            // yields null, and the following GetValue call then throws NullReferenceException.
            return (DbContext)dbSet.GetType().GetTypeInfo().GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dbSet);
        }
    }



    public class SanadDetRoznameKolModel
    {
        public string KolName { get; set; }
        public Int64 CodeKol { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public Int32 SanadNo { get; set; }
        public string Datesh { get; set; }
    }



    public class SanadReportModel
    {
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public Int32 SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public SanadType SanadType { get; set; }
        public Guid UserGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public decimal Sum { get; set; }
    }
}
