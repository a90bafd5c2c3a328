/*
 * Gift is an EF entity stored in Acc_Gift. It carries a title, a description, a detail list string
 * and a selection type, along with the delivery fields of IDeliverableEntity, and
 * CouponDiscountDetail rows refer to it. Its Modified setter applies the same twenty-year clamp as
 * the other accounting entities.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Gift
{

    [Table("Acc_Gift")]
    public class Gift : IGift, IDeliverableEntity
    {

        #region PublicProperties

        [NotMapped]
        public DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public string MetaData { get; set; }

        #region AditionalProperties
        public string Title { get; set; }
        /// <summary>
        /// IGift spells this member Titel; the explicit implementation forwards it to Title, so
        /// both names read and write one value.
        /// </summary>
        string IGift.Titel { get => Title; set => Title = value; }
        public string Discription { get; set; }
        public string DetailList { get; set; }
        public EnTypeChose Type { get; set; }
        #endregion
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
        public bool Status { get; set; }
        #region Deliveryclass
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        #endregion

        #region ForeignKey EF Navigation Properties

        /// <summary>
        /// Inverse side of the coupon relationship. It is null until loaded or assigned.
        /// </summary>
        public ICollection<CouponDiscountDetail> CouponDiscountDetail { get; set; }
        #endregion

        #region Constructors


        #endregion
    }


}
