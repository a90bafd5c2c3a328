/*
 * A PhoneBook entry stores one contact's name, family, company, addresses, zip and description,
 * and owns a list of PhoneBookNumber rows. Each number row has a title and a numeric value and
 * points back to its entry through MasterGuid. The entry clamps Modified like the other entities
 * and stores Status as a column.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.PhoneBook;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.PhoneBook
{
    [Table("Acc_PhoneBook")]
    public class PhoneBook : IPhoneBook
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid? TitleGuid { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Required together with MaxLength(500) makes Name, Family, Company and Zip non-nullable
        /// columns limited to 500 characters. Address1, Address2 and Description have no such
        /// constraints.
        /// </summary>
        [MaxLength(500)]
        [Required]
        public string Name { get; set; }
        [MaxLength(500)]
        [Required]
        public string Family { get; set; }
        [MaxLength(500)]
        [Required]
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        [MaxLength(500)]
        [Required]
        public string Zip { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        public string MetaData { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties
        /// <summary>
        /// Numbers of this entry; null until loaded or assigned.
        /// </summary>
        public ICollection<PhoneBookNumber> Numbers { get; set; }

        #endregion

        #region Constructors

        #endregion
    }


    [Table("Acc_PhoneBookNumbers")]
    public class PhoneBookNumber : IPhoneBookNumbers
    {

        #region PublicProperties

        public Guid MasterGuid { get; set; }
        [MaxLength(500)]
        public string Title { get; set; }
        /// <summary>
        /// Stored as a long, so only the digits are kept. A number written with a leading zero, a
        /// plus sign or separators loses them when stored.
        /// </summary>
        public long Number { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties
        public PhoneBook PhoneBook { get; set; }

        #endregion

        #region Constructors

        #endregion
    }
}
