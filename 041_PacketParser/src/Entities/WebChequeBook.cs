/*
 * Data holder for IChequeBook, with settable auto-properties and no checks. SerialNumber stays
 * null until it is assigned.
 */
using Entities.Interfaces.Accounting.Cheque;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebChequeBook : IChequeBook
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string SerialNumber { get; set; }
        public Guid BankGuid { get; set; }
        public bool IsSaderShode { get; set; }
        /// <summary>
        /// DefaultValue is metadata only; the initializer is what makes Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
