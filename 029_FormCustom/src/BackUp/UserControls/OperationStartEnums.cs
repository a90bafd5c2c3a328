namespace FormCustom.BackUp.UserControls
{
    /// <summary>Which operation <see cref="UC_OperationStart"/> shows as running.</summary>
    public enum enOperationStartType
    {
        None,
        BackUp,
        Bazsazi,
        Restore
    }

    /// <summary>State of the operation shown by <see cref="UC_OperationStart"/>; End hides its indicators.</summary>
    public enum enOperationStartStatus
    {
        None,
        End
    }
}
