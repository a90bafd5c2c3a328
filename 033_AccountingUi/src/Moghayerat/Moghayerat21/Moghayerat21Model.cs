/*
 * Holds one comparison row: an identifier and a document, plus debit and credit totals from VSanad
 * and VWeb, all settable properties.
 */
using PacketParser.Entities;
using System;

namespace AccountingUi.Moghayerat.Moghayerat21
{

    public class Moghayerat21Model
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal VSanadDebit { get; set; }
        public decimal VSanadCredit { get; set; }
        public decimal VWebDebit { get; set; }
        public decimal VWebCredit { get; set; }

    }
}
