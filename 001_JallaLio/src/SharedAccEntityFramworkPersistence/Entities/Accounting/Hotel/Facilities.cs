/*
 * Database row for the Acc_Facilities table that describes a named, priced facility. Its placement
 * links are kept in the PlacementFacilities collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Acc_Facilities")]
    public class Facilities : IFacilities
    {
		#region Base Properties
		[NotMapped] private DateTime _modified;
		[Key]
		public Guid Guid { get; set; }
		/// <summary>
		/// The clamp runs only in the setter, so a new instance returns default(DateTime) until
		/// Modified is assigned.
		/// </summary>
		public DateTime Modified
		{
			get { return _modified; }
			// A value earlier than now minus twenty years is replaced by that bound, so older
			// dates never reach the column.
			set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
		}
		#endregion

		/// <summary>
		/// Caps the Name column at 500 characters, and the data-annotation validation checks the
		/// same limit.
		/// </summary>
		[MaxLength(500)]
		public string Name { get; set; }
		public decimal Price { get; set; }
		public bool    Status { get; set; }

        public ICollection<PlacementFacilitiesRelation> PlacementFacilities { get; set; }
    }
}
