namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// The result of running one site script, sent back to the site: the script's id, the text
    /// of the outcome and its state (1 done, 2 failed).
    /// </summary>
    public class ScriptExecuteModel
    {
        public int ID { get; set; }
        public string ExeDesc { get; set; }
        public int ExeST { get; set; }
    }
}
