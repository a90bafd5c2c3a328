namespace PacketParser.Entities
{
    /// <summary>
    /// What RunScript keeps, as JSON under the setting "RunScript_{title}", about the last run of a
    /// script: the CRC of its text, how long it took (ms), its error text and whether it succeeded.
    /// A script whose CRC matches a successful last run is not run again.
    /// </summary>
    public class RunScriptInformation
    {
        public long Crc { get; set; }
        public long LastExcecutionDuration { get; set; }
        public string LastExcecutionError { get; set; }
        public bool? LastSuccessExcecutionWasSuccess { get; set; }
    }
}
