namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// One line of a contract: an amount or formula paid (or, with IsDecrease, deducted) under an
    /// account. Whether it counts for insurance and tax is read and written through Get/Set
    /// methods.
    /// </summary>
    public interface IContractDet
    {
        decimal Account { get; set; }
        string Desc { get; set; }
        string Formula { get; set; }
        int HesabId { get; set; }
        bool GetInsurance();
        void SetInsurance(bool value);
        bool IsDecrease { get; set; }
        string Name { get; set; }
        short Order { get; set; }
        int Privilege { get; set; }
        bool GetTaxable();
        void SetTaxable(bool value);
        short TypeAccount { get; set; }
        decimal nValue { get; set; }
    }
}
