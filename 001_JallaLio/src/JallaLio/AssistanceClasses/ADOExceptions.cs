namespace JallaLio.AssistanceClasses
{
    /// <summary>
    /// Messages of the ADO.NET (SqlClient) exceptions that the repositories turn into an
    /// OperationCanceledException: a cancelled command and a command on a closed connection.
    /// </summary>
    public static class ADOExceptions
    {
        public const string OperationCancelledByUser = "Operation cancelled by user.";
        public const string InvalidOperationConnectionClosed = "Invalid operation. The connection is closed.";
    }
}
