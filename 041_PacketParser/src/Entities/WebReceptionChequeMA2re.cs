/*
 * Holds the account, user and date to which a set of received cheques is handed over, along with
 * an Is_Enteghali flag.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// The header of received cheques handed over to an account (moein/tafsil).
    /// </summary>
    public class WebReceptionChequeMA2re : Serializable<WebReceptionChequeMA2re>, IReceptionChequeMA2re
    {
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime ReceptionDate { get; set; }
        public bool Is_Enteghali { get; set; }
        /// <summary>
        /// Guid has no default, so it stays Guid.Empty until it is set.
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
