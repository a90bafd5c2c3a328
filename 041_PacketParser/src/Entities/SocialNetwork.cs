namespace PacketParser.Entities
{
    /// <summary>
    /// A social network page of the department shown on its site.
    /// </summary>
    public class SocialNetwork
    {
        public string Name { get; set; } = "";
        public string Url { get; set; } = "";
    }
}
