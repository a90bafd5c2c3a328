/*
 * Describes one SQL Server table by id, name, schema and creation date, and declares GetAllAsync,
 * which returns such descriptions for the table names passed in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// SQLServer جدول
    /// </summary>
    public interface ISqlServerTableInformation
    {
        long TableId { get; }


        string TableName { get; }

        string SchemaName { get; }

        /// <summary>
        /// تاریخ ایجاد
        /// </summary>
        DateTime CreateDate { get; }

        Task<List<ISqlServerTableInformation>> GetAllAsync(params string[] tableNames);
    }
}
