/*
 * Database row for the Acc_TTMSDetail table that attaches a description to a TTMS master record.
 * It points at another record through AsGuid and AsType and links back to its master through
 * MasterGuid and MasterItem.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TTMS;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject
{

    [Table("Acc_TTMSDetail")]
    public class TTMSDetail :ITTMSDetail
    {

		#region Base Properties
		[NotMapped] private DateTime _modified;
		[Key]
		public Guid Guid { get; set; }
		public Guid MasterGuid { get; set; }		
		public DateTime Modified
		{
			get { return _modified; }
			// A value earlier than now minus twenty years is raised to exactly that bound;
			// default(DateTime) is stored as now minus twenty years.
			set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
		}
		public Guid AsGuid { get; set; }
		public Document AsType { get; set; }
		#endregion
		public string      Description { get; set; }
        /// <summary>
        /// Not mapped, so it is never persisted.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public        TTMS MasterItem   { get; set; }
    }
}
