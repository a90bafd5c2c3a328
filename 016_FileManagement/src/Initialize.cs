using PacketParser.Entities;

namespace FileManagement
{
    /// <summary>
    /// The connection string of the document store. The accounting settings hand it on (Init) when the
    /// database of a context is set; File and FileCategory read it for every command.
    /// </summary>
    public static class Initialize
    {
        public static string ContextGuid { get; private set; }

        public static ENSource Source { get; private set; }

        public static string ConnectionString { get; private set; }

        public static void Init(string contextGuid, ENSource source, string connectionString)
        {
            ContextGuid = contextGuid;
            Source = source;
            ConnectionString = connectionString;
        }
    }
}
