/*
 * Describes a stored file by its content checksum, length, location and owning entity, with
 * delivery bookkeeping fields. FileInfoReTryDownload repeats the same shape for files waiting to
 * be fetched again. It adds an attempt counter and a next-attempt time, and it leaves out the
 * content and compression columns.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class FileInfo : Serializable<IFileInfo>, IFileInfo, IDeliverableEntity
    {
		[PrimaryKey]
		public System.Guid Guid { get; set; }

		public long Crc { get; set; }

		public long FileLen { get; set; }

		/// <summary>
		/// Position 0 of ix_fileInfo. The unique index spans (FileName, Part, SubDirectory) in that
		/// order, so one name can appear once per part and subdirectory combination.
		/// </summary>
		[Indexed("ix_fileInfo", 0, Unique = true)]
		public string FileName { get; set; }

		/// <summary>
		/// Defaults to an empty string because SQLite treats NULLs in a unique index as distinct. A
		/// null here would let the same FileName and Part be stored twice.
		/// </summary>
		[Indexed("ix_fileInfo", 2, Unique = true)]
		public string SubDirectory { get; set; } = "";

		[Indexed("ix_fileInfo", 1, Unique = true)]
		public FileManagement_Parts Part { get; set; }

		public bool Status { get; set; }

		public System.Guid EntityGuid { get; set; }

		/// <summary>
		/// Neither path is persisted, so both are null on rows read back from the table.
		/// </summary>
		[Ignore]
		public string LocalFullPath { get; set; }

		[Ignore]
		public string FullPath { get; set; }

		[Indexed]
		public System.DateTime Modified { get; set; }
		public string Url { get; set; }

        /// <summary>
        /// Stored as a column in this table, unlike in FileInfoReTryDownload, where it is ignored.
        /// </summary>
        public byte[] FileContent { get; set; }

        public ENCompressedMode CompressMode { get; set; }

        #region IHasDelivery

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }


        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }


        #endregion
    }

    /// <summary>
    /// Retry queue entry for a failed download; it indexes the same columns as ix_fileInfo under its
    /// own index name on its own table.
    /// </summary>
    public class FileInfoReTryDownload : Serializable<IFileInfo>, IFileInfo
    {

		[PrimaryKey]
		public System.Guid Guid { get; set; }

		public long Crc { get; set; }

		public long FileLen { get; set; }

        [Indexed("ix_fileInfoReTryDownload", 0, Unique = true)]
		public string FileName { get; set; }

		[Indexed("ix_fileInfoReTryDownload", 2, Unique = true)]
		public string SubDirectory { get; set; } = "";
		[Indexed("ix_fileInfoReTryDownload", 1, Unique = true)]
		public FileManagement_Parts Part { get; set; }

		public bool Status { get; set; }

		public System.Guid EntityGuid { get; set; }

		[Ignore]
		public string LocalFullPath { get; set; }

		[Ignore]
		public string FullPath { get; set; }

		[Indexed]
		public System.DateTime Modified { get; set; }

		public string Url { get; set; }

		/// <summary>
		/// Indexed so rows can be looked up by attempt count.
		/// </summary>
		[Indexed]
		public int ReTryCount { get; set; }
		public DateTime NextTryCount { get; set; }

		/// <summary>
		/// Content and compression mode are not stored, so a retry row read back has a null
		/// FileContent and a default CompressMode.
		/// </summary>
		[Ignore]
		public byte[] FileContent { get; set; }
		[Ignore]
		public ENCompressedMode CompressMode { get; set; }



	}
}
