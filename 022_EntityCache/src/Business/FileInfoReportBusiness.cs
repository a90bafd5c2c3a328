/*
 * Holds the descriptive and storage fields of one stored file for reports, and turns its byte
 * length into readable size text. The first read of FileLenForDisplay calls FormatSize, which
 * fills the private _fileLen cache using the static FormatBytes. FormatSize logs and swallows
 * errors, while FormatBytes logs them and rethrows.
 */
using System;
using PacketParser.Entities;
using Newtonsoft.Json;

namespace EntityCache.Business
{
    public class FileInfoReportBusiness
    {
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public FileManagement_Parts Part { get; set; }
        public string SubDirectory { get; set; }
        public ENCompressedMode CompressMode { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public bool Status { get; set; }
        public Guid EntityGuid { get; set; }
        public string Url { get; set; }
        public string FileName { get; set; }
        public long Crc { get; set; }
        public long FileLen { get; set; }
        /// <summary>
        /// Excluded from JSON serialization, so the checked state exists only in memory.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        private string _fileLen = "";
        /// <summary>
        /// Returns the cached text. When FileLen is zero or negative the cache stays empty, so
        /// every read retries and gets an empty string. Once the cache is filled, the text is kept
        /// even if FileLen changes later.
        /// </summary>
        public string FileLenForDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(_fileLen))
                    FormatSize();
                return _fileLen;
            }
        }
        private void FormatSize()
        {
            try
            {
                if (!string.IsNullOrEmpty(_fileLen) || FileLen <= 0)
                    return;
                _fileLen = FormatBytes(FileLen);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns an empty string for zero or negative input, so FileLenForDisplay never shows a
        /// size for those lengths.
        /// </summary>
        public static string FormatBytes(long bytes)
        {
            try
            {
                if (bytes <= 0)
                    return "";
                string[] Suffix = { "بایت", "کیلوبایت", "مگابایت", "گیگابایت" };
                int i = 0;
                double dblBytes = bytes;
                // Divides by 1024 until the value is under 1024 or the last of the four suffixes
                // is reached. For example, 1536 becomes 1.5 at index 1 and prints as "1/5" plus
                // the second suffix, since at most two decimals are kept and "." is swapped for
                // "/". 1023 stays at index 0 with no division.
                while (dblBytes >= 1024 && i < Suffix.Length - 1)
                {
                    dblBytes /= 1024;
                    i++;
                }
                return string.Format("{0:0.##} {1}", dblBytes, Suffix[i]).Replace(".", "/");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
