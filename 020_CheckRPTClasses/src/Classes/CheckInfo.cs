using System;

namespace CheckPrint.Classes
{
    /// <summary>One cheque of a list to print (CheckRPT's PrintCheckVagozar): what its leaf carries.</summary>
    public class CheckInfo
    {
        public string Number { get; set; } = "";
        public DateTime DateM { get; set; } = DateTime.Now;
        public decimal Price { get; set; }
        /// <summary>The payee.</summary>
        public string DarVajh { get; set; } = "";
        public string NationalCode { get; set; } = "";
    }

    /// <summary>The bank the cheques are handed to: its name (whose first word names the cheque layout) and account.</summary>
    public class BankInfo
    {
        public string Name { get; set; } = "";
        public string AccountNumber { get; set; } = "";
    }
}
