/*
 * Int backup progress states: None, file created, pushed for upload, sent, and Error.
 */
namespace PacketParser.Entities
{
    public enum BackupState : int
    {
        None = 0,
        FileCreated = 1,
        FilePushforUpload = 2,
        Sent = 3,
        Error = 4

    }
}
