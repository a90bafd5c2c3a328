/*
 * Tracks one backup file's state, retries, location and type. The last three properties are
 * computed on every read and are not stored.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Utility;
using System;

namespace PacketParser.Entities
{
    public class WebBackupLog : IBackupLog
    {
        public Guid Id { get; set; }
        public Guid DPId { get; set; }
        public Guid FileId { get; set; }
        public DateTime LastBackup { get; set; }
        public BackupState Status { get; set; }
        public string Path { get; set; }
        public DateTime LastStateChange { get; set; }
        public string Message { get; set; }
        public short RetryCount { get; set; }
        public long TotalCrc { get; set; }
        public string URL { get; set; }
        public string FileName { get; set; }
        public BackupType BackupType { get; set; }
        public bool IsDelete { get; set; }

        /// <summary>
        /// Formats the time of the last state change, not LastBackup, through the ToFarsi
        /// extension.
        /// </summary>
        public string DateSh => LastStateChange.ToFarsi();
        /// <summary>
        /// Derived from TotalCrc through GetResources.GetTotalyFileSize. Setting TotalCrc changes
        /// this text.
        /// </summary>
        public string FileSize => GetResources.GetTotalyFileSize(TotalCrc);

        /// <summary>
        /// Hits the file system on each read. It is false for a null or empty Path, and for any
        /// path that is not an existing file.
        /// </summary>
        public bool PathExists => System.IO.File.Exists(Path);
    }
}
