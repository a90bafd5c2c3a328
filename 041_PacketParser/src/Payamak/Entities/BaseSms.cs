/*
 * Defines the base SMS record: an id, number, message, timestamp with a DateSH string from
 * MiladiToShamsi, a status flag and customer fields. The Number setter passes the value through
 * Text.FixString, and the getter rewrites the stored text.
 */
using System;
using static PacketParser.Calendar;
using Newtonsoft.Json;
using PacketParser.Payamak.Interfaces.Entities;

namespace PacketParser.Payamak.Entities
{
    public class BaseSms : IBaseSms
    {
        private string _number = "";
        private string _customerName = "";
        public int ID { get; set; }

        public string Number
        {
            get
            {
                // Replace hits every "+98" in the stored text, not only a leading one; for
                // example, a stored "+98123" reads back as "0123".
                return _number.Replace("+98","0");
            }
            set
            {
                _number = Text.FixString(value);
            }
        }

        public string Message { get; set; } = "";

        public DateTime DateM { get; set; } = DateTime.Now;

        public string DateSH => MiladiToShamsi(this.DateM);

        public bool ST { get; set; } = true;

        public int CustomerId { get; set; }

        public string CustomerName => Text.FixString(this._customerName);

        public string FixedMessage => Text.FixString(this.Message);
    }
}
