namespace SharedAccEntityFramworkPersistence.Persistence
{
    /// <summary>
    /// Texts of the exceptions the repositories turn into an OperationCanceledException: the
    /// provider's message for a cancelled command and for a command on a closed connection (the same
    /// texts the other repositories match literally).
    /// </summary>
    public static class CoreSettings
    {
        public const string OperationCanceledMessage = "Operation cancelled by user.";
        public const string ConnectionIsClosedMessage = "Invalid operation. The connection is closed.";
    }
}
