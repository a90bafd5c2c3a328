namespace PacketParser.Entities.Settings
{
    /// <summary>
    /// A program or cache version as stored in the local settings of a database; an empty
    /// Version (a new model) reads as version 0 when compared.
    /// </summary>
    public class VersionModel
    {
        public string Version { get; set; } = "";
    }
}
