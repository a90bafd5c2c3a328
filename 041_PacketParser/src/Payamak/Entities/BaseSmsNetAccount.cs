/*
 * Defines the base record for an SMS sending account: a sender type, GSM fields, state and
 * counters, login fields, a token and a domain. Account, Domain, FullDomain and SenderNumber are
 * virtual, so subclasses can override them.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Payamak.Entities
{
    public class BaseSmsNetAccount : ISmsNetAccount
    {
        public EnSmsSenderType Type { get; set; }
        public decimal GsmCrecit { get; set; }
        public DateTime? GsmUpdate { get; set; }
        public short GsmMaxSent { get; set; }
        public bool IsChecked { get; set; }
        public short St { get; set; }
        public string Description { get; set; }
        public string Username { get; set; }
        public int Id { get; set; }
        public string Title { get; set; }
        public string Password { get; set; }
        public string MetaData { get; set; }
        /// <summary>The web provider's API key of the account (the SMS service sends and asks the credit with it).</summary>
        public string Token { get; set; }
        public bool GSM_Connection { get; set; }
        public bool GSM_On_Sendeng_Message { get; set; }
        public bool GSMPDUMode { get; set; }
        public int GSMNO { get; set; }
        public string GSMSignal { get; set; }
        public int GSMSendedSmsCount { get; set; }
        /// <summary>
        /// Account has no setter and no initializer, so in this class it reads 0 unless a subclass
        /// overrides it.
        /// </summary>
        public virtual decimal Account { get; }
        public virtual string Domain { get; set; }
        public virtual string FullDomain
        {
            get
            {
                // The test runs on the lowercased Domain but returns the original text: "Shop"
                // gives "Shop.com", while "shop.ir" is kept. Domain must be non-null when this is
                // read, and the setter discards any value given.
                return (Domain.ToLower().Contains(".ir") || Domain.ToLower().Contains(".com")) ? Domain : Domain + ".com";
            }
            set { }
        }
        public virtual string SenderNumber { get; set; }
    }
}
