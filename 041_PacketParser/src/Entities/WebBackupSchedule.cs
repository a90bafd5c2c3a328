/*
 * Describes a named backup schedule with a target folder, a connection string and an hour value.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;
using System.IO;

namespace PacketParser.Entities
{
    public class WebBackupSchedule : IBackupSchedule
    {
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// DefaultValue only annotates the property. A new instance still starts with Status false
        /// until it is set.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; }

        public string Title { get; set; }

        public string ConnectionString { get; set; }

        public int Houre { get; set; }

        public DateTime CreateDate { get; set; }

        public string BackupPath { get; set; }

        /// <summary>
        /// Only checks folders and never creates one. With BackupPath "D:\Bk" and Title "Daily", it
        /// gives "D:\Bk\Daily" only if both folders exist, and null otherwise.
        /// </summary>
        public string CreatePath => BackupPath != null && Directory.Exists(BackupPath) && Directory.Exists($@"{BackupPath}\{Title}") ?
            $@"{BackupPath}\{Title}" : null;


    }
}
