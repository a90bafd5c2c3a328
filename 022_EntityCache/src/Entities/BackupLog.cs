/*
 * Describes one backup record stored as a SQLite-net row keyed by Id, with DPId and FileId indexed
 * for lookups. The [Ignore] members are not columns: DateSh, PathExists and FileSize are worked
 * out on each read, from LastBackup or from the file at Path.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class BackupLog:IBackupLog
    {
        [PrimaryKey][AutoIncrement]
        public Guid Id { get; set; }
        [Indexed]
        public Guid DPId { get; set; }
        [Indexed]
        public Guid FileId { get; set; }
        /// <summary>
        /// Set to local time when an instance is constructed; a row read back from the table gets
        /// its stored value instead.
        /// </summary>
        public DateTime LastStateChange { get; set; } = DateTime.Now;
        public DateTime LastBackup { get; set; }
        public BackupState Status { get; set; }
        public string URL { get; set; }  = "";
        public string FileName { get; set; }  = "";
        public string Path { get; set; } 
        public string Message { get; set; }
        public short RetryCount { get; set; }
        public long TotalCrc { get; set; }
        public BackupType BackupType { get; set; }
        public bool IsDelete { get; set; }
        [Ignore] 
        public string DateSh => LastBackup.ToPersianDate();
        [Ignore]
        public bool PathExists => System.IO.File.Exists(this.Path);
        [Ignore]
        public string FileSize
        {
            get
            {
                try
                {
                    // A missing file or a null Path skips to "0". Otherwise the length is grouped
                    // by the current culture, e.g. 1234567 becomes "1,234,567" under an English
                    // culture.
                    if (System.IO.File.Exists(Path))
                    {
                        var file = new System.IO.FileInfo(Path);
                        return $" {file.Length:N0}".Trim();
                    }
                }
                catch(System.Exception ex)
                {
                    // Any exception while reading the file is logged, and the getter falls through
                    // to "0".
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return "0";
            }
        }
    }
}
