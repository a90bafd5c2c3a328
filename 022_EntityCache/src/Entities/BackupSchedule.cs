/*
 * Holds one named backup schedule as a SQLite-net row keyed by Guid, with connection string,
 * backup type, Houre, target path and an on/off Status that starts true.
 */
namespace EntityCache.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using SQLite;
    public class BackupSchedule : IBackupSchedule
    {
        [PrimaryKey]
        public System.Guid Guid { get; set; }
        public System.DateTime Modified { get; set; }
        /// <summary>
        /// The unique index makes an insert fail when its Title is already in the table.
        /// </summary>
        [Unique]
        public string Title { get; set; }
        public string ConnectionString { get; set; }
        public BackupType BackupType { get; set; }
        public int Houre { get; set; }
        public DateTime CreateDate { get; set; }
        public string BackupPath { get; set; }
        public bool Status { get; set; } = true;
        public string CreatePath { get; }
    }
}
