/*
 * Internal sync action codes, numbered from 0 to 7.
 */
namespace PacketParser.Entities.Synchronization
{
    internal enum SyncActions
    {
        Unknown,
        StateChange,
        Done,
        Reset,
        ClientSynced,
        ResetDone,
        SyncDoneResponse,
        DeleteDone,
        /// <summary>
        /// Shares value 7 with DeleteDone, so the two names cannot be told apart from the number
        /// alone.
        /// </summary>
        DeleteResponse = DeleteDone
    }
}
