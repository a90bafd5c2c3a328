/*
 * A SQLite customer-card row keyed by its own Guid and linked to a customer through CusGuid. It
 * holds the card name and number, settlement-method text, the customer's code and name, a card
 * password, a start and expiry date, a description, and a Status flag that starts true.
 */
using System;
using PacketParser.Entities;
using SQLite;
using System.ComponentModel;
using Entities.Interfaces;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities
{
    public class CusCard : ICusCard
    {
        #region Implementation of IHasGuid

        [PrimaryKey]
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of ICusCard

        public Guid CusGuid { get; set; }

        public string CardName { get; set; }

        public string CardNO { get; set; }
        /// <summary>
        /// شرح روش تسویه
        /// </summary>
        public string STDesc { get; set; }
        /// <summary>
        /// نام روش تسویه
        /// </summary>
        public string STName { get; set; }
        /// <summary>
        /// کد مشتری
        /// </summary>
        public string CusCode { get; set; }
        /// <summary>
        /// نام کامل مشتری
        /// </summary>
        public string CusName { get; set; }
        /// <summary>
        /// رمز کارت
        /// </summary>
        public string Pass { get; set; }

        /// <summary>
        /// Nothing here checks that DateStart comes before DateExpire. Any caller that relies on a
        /// valid window must enforce it.
        /// </summary>
        public DateTime DateStart { get; set; }

        public DateTime DateExpire { get; set; }

        public string Description { get; set; }

        #endregion

        #region Implementation of IHasStatus

        public bool Status { get; set; } = true;

        #endregion
    }
}
