using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    public partial class GharardadNew
    {
        /// <summary>How the contract's pay is insured (none marks a contract whose slips leave the insurance list).</summary>
        public InsuranceGharadadEnumType InsuranceOption { get; set; }

        /// <summary>How the contract's tax is taken: the IsPayMalist column the contract cache reads.</summary>
        public TaxGharadadEnumType TaxOption
        {
            get => (TaxGharadadEnumType)_isPayMalist;
            set => _isPayMalist = (short)value;
        }
    }
}
