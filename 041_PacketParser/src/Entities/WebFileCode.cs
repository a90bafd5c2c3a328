namespace PacketParser.Entities
{
    /// <summary>
    /// A kind of file by its code and name (the main server's CLSFileCode reads them).
    /// </summary>
    public class WebFileCode
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
