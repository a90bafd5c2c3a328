/*
 * Describes one line of a contract as IContractDet: name, order, amount, formula text and account
 * ids, with insurance and taxable flags kept in private fields reached through
 * GetInsurance/SetInsurance and GetTaxable/SetTaxable.
 */
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    public class WebAttContractDetail : IContractDet
    {
        private bool insurance;
        private bool taxable;
        /// <summary>
        /// Account and nValue are separate decimals; nothing here evaluates Formula into either.
        /// </summary>
        public decimal Account { get; set; }
        public string Desc { get; set; }
        public string Formula { get; set; }
        public int HesabId { get; set; }

        public bool GetInsurance()
        {
            return insurance;
        }

        public void SetInsurance(bool value)
        {
            this.insurance = value;
        }

        public bool IsDecrease { get; set; }
        public string Name { get; set; }
        public short Order { get; set; }
        public int Privilege { get; set; }
        public bool GetTaxable()
        {
            return taxable;
        }

        public void SetTaxable(bool value)
        {
            this.taxable = value;
        }

        public short TypeAccount { get; set; }
        public decimal nValue { get; set; }
    }
}
