namespace PacketParser.Entities.Interfaces.Attendance.Biometric 
{
    /// <summary>
    /// واسطه جزئیات زیست سنجی
    /// </summary>
    public interface IBiometricDetail : IHasGuid,IHasModified,IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        /// <summary>
        /// Ordinal orders enrolments under one master record.
        /// </summary>
        EnrolType EnrolType { get; set; }
        int Ordinal { get; set; }
    }
}
