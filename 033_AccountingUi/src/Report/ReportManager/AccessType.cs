namespace AccountingUi
{
    /// <summary>The access a stored report is opened with in the report folder viewer: R reads it only.</summary>
    public enum AccessType : short
    {
        R = 1
    }
}
