namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// How insurance is worked out for a contract. The contract form saves the English names and
    /// loads by the Persian ones: no insurance (NoApplyToSalary), the labour-law minimum
    /// (BaseInsuranceMinimumWage) and the actual payments (BaseActualPaymentsCenter), so each
    /// pair stands for one value.
    /// </summary>
    public enum InsuranceGharadadEnumType : short
    {
        نامشخص = 0,
        عدم_بیمه = 1,
        حداقل_قانون_کار = 2,
        بر_اساس_حداقل_حقوق = 3,

        NoApplyToSalary = عدم_بیمه,
        BaseInsuranceMinimumWage = حداقل_قانون_کار,
        BaseActualPaymentsCenter = بر_اساس_حداقل_حقوق
    }
}
