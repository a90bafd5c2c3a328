/*
 * Serializable file-management record that carries a ClsCache reference, a context GUID and file
 * metadata. Its string setters pass values through FixString and store "" for null. DateSh is
 * worked out from DateM each time it is read.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;

namespace EntityCache.Business
{
    public class FileManagementBusiness : Serializable<FileManagementBusiness>, IFileManagement, IHasIntId, IHasContext
    {
        /// <summary>
        /// Set only by the two-argument constructor; the single-argument constructor leaves it
        /// null.
        /// </summary>
        private ClsCache cache;
        #region متغییر

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private string _description;
        private string _fileName;
        private string _fullUrl;
        private string _pageUrl;
        private string _title;

        private string _versionTxt;
        #endregion متغییر

        #region متدهای سازنده و مقدار دهی void.Ctor
        public FileManagementBusiness(ClsCache cache, string contextGuid)
        {
            this.cache = cache;
            ContextGuid = contextGuid;
        }
        #endregion متدهای سازنده و مقدار دهی void.Ctor


        #region ProtogenSerialize

        public int Id { get; }
        public long CRC { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Converted from DateM with MiladiToShamsi on every read. It has no setter, so it changes
        /// only when DateM does.
        /// </summary>
        public string DateSh { get => DateM.MiladiToShamsi(); }
        public string Description { get => _description; set => _description = value?.FixString() ?? ""; }
        public string FileName { get => _fileName; set => _fileName = value?.FixString() ?? ""; }
        public string FullURL { get => _fullUrl; set => _fullUrl = value?.FixString() ?? ""; }
        public string PageURL { get => _pageUrl; set => _pageUrl = value?.FixString() ?? ""; }
        public int PartID { get; set; }
        public string Title { get => _title; set => _title = value?.FixString() ?? ""; }
        public int Version { get; set; }
        public string VersionTXT { get => _versionTxt; set => _versionTxt = value?.FixString() ?? ""; }
        #endregion ProtogenSerialize
        public string? ContextGuid { get; set; }
        /// <summary>
        /// Sets only ContextGuid and leaves cache null, unlike the constructor that also takes a
        /// ClsCache.
        /// </summary>
        public FileManagementBusiness(string? contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
