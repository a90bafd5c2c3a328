namespace FormCustom.ManagementPassword
{
    /// <summary>
    /// System-wide values of the management tools. GlobalManagerPass is the management password that
    /// frmManagementPass compares with; no password is in the tree and nothing sets one, so while it is
    /// null no typed text matches and the protected actions stay closed.
    /// </summary>
    public static class CLSSystem
    {
        public static object GlobalManagerPass { get; set; }
    }
}
