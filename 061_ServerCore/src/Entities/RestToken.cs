/*
 * Carries one REST token together with its department, account, user and hash identifiers, its
 * creation and expiry times, the login source and the login result, as a plain settable data
 * holder with no logic.
 */
using PacketParser.Entities;
using System;

namespace Server.Core.Entities
{
    public class RestToken
    {
        public string Token { get; set; }
        public short DepId { get; set; }
        public Guid UserAccGuid { get; set; }
        public int DepUserId { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime ExpirationDate { get; set; }
        public DateTime CreationDate { get; set; }
        public ENSource Source { get; set; }
        public EnLoginResult Result { get; set; }
        public int HashID { get; set; }
    }
}
